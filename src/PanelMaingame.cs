/*
 * In-game HUD updated every frame: remaining time to TimeUI, the score in metres, and a
 * daily-mission indicator that plays whenever the mission count changes.
 */
using UnityEngine;

public class PanelMaingame : NGUIPanelHelper {
	
	public Maingame maingame;
	public TimeUI timeUI;
	public UILabel scoreLabel;
	
	public WarningUI[] warningUI;
	
	public DailyMissionInfo dailyMissionInfo;
	
	/// <summary>
	/// A value of 0 means there is no earlier reading yet, so the first reading never starts or
	/// stops warnings.
	/// </summary>
	private int m_lastRemainTime = 0;
	
	private bool m_isEnableMission;
	private int m_lastCurrentMissionCount;

	private int warningStartTime = 5;

	void Awake () {
		m_isEnableMission = DailyMissionManager.Instance.IsEnableMission;
		m_lastCurrentMissionCount = DailyMissionManager.Instance.CurrentMissionCount;
		dailyMissionInfo.gameObject.SetActiveRecursively(m_isEnableMission);
	}
	
	void Update () {
		UpdateTime();
		UpdateScore();
		UpdateDailyMission();
	}
	
	void UpdateTime () {
		int iRemainTime = maingame.RemainTime;
		
		if(iRemainTime == m_lastRemainTime) {
			return;
		}
		
		// If time rises from at or below warningStartTime, warnings stop; if it falls to at or
		// below warningStartTime, they play again on each tick. For example, 6 to 5 plays them,
		// and 3 to 13 stops them.
		if(m_lastRemainTime != 0) {
			if(m_lastRemainTime < iRemainTime ) {
				if(m_lastRemainTime <= warningStartTime) {
					foreach(var w in warningUI) {
						w.StopWarning();
					}
				}
			}
			else {
				if(iRemainTime <= warningStartTime) {
					foreach(var w in warningUI) {
						w.PlayWarning();
					}
				}
			}
		}

		timeUI.SetTime(iRemainTime);
		
		m_lastRemainTime = iRemainTime;
	}
	
	void UpdateScore () {
		scoreLabel.text = string.Format("{0}m",maingame.Score);
	}
	
	void UpdateDailyMission () {
		if(m_isEnableMission) {
			int iCurrentMissionCount = DailyMissionManager.Instance.CurrentMissionCount;
			// Compared with the count cached in Awake, so only changes during play trigger the
			// indicator.
			if(iCurrentMissionCount != m_lastCurrentMissionCount) {
				dailyMissionInfo.Play();
				m_lastCurrentMissionCount = iCurrentMissionCount;
			}
		}
	}
}
