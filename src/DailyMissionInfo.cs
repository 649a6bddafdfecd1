/*
 * Shows the daily mission photo and a current/goal progress label from the DailyMissionManager
 * singleton, and plays a cleared animation with a sound once the mission is clear.
 */
using UnityEngine;

public class DailyMissionInfo : MonoBehaviour
{
	public UITexture photoMission;
	public UILabel dailyMissionLabel;		// 일상의 꿈 stamp.count 

	public void Awake()
	{
		photoMission.mainTexture = DailyMissionManager.Instance.TextureMission;
	}

	public void Play()
	{
		int current = DailyMissionManager.Instance.CurrentMissionCount;
		int max = DailyMissionManager.Instance.GoalCount;

		dailyMissionLabel.text = string.Format("{0} / {1}", current, max);

		// Stopping first makes the default clip restart from its beginning.
		animation.Stop();
		animation.Play();

		if( DailyMissionManager.Instance.IsClear )
		{
			AudioManager.Instance.PlayEffect(AudioManager.EEffect.MAINGAME_MISSION_CLEARED);
			animation.Play("dailymissioninfocleared");
		}
		else
		{
			animation.Play();
		}
	}
}
