/*
 * Fills the daily mission popup from DailyMissionManager and ConfigData when it starts, then
 * refreshes a countdown of the mission's remaining time every frame. Showing and hiding switch the
 * popup's whole object tree on or off, and the OK button hides it.
 */
using UnityEngine;

public class DailyMissionPopup : MonoBehaviour {

	public UITexture	photoMission;
	public UILabel		textDescription;
	public UILabel		textCurrent;

	public UILabel		textLeftTimeHour;
	public UILabel		textLeftTimeMin;
	public UILabel		textLeftTimeSecond;

	public UILabel		textRewardCoin;

	public GameObject	btnOk;


	/// <summary>
	/// Remaining time last written to the labels, so the labels are reformatted only when the value
	/// changes.
	/// </summary>
	private int			m_lastLeftTime;


	// Use this for initialization
	void Start () {
		UIEventListener.Get(btnOk).onClick += MyClickFunction;

		photoMission.mainTexture = DailyMissionManager.Instance.TextureMission;
		textDescription.text = DailyMissionManager.Instance.TextDescription;
		
		textCurrent.text = string.Format("{0}/{1}", DailyMissionManager.Instance.CurrentMissionCount, DailyMissionManager.Instance.GoalCount);
		textRewardCoin.text = ConfigData.DAILY_MISSION_REWARD_COIN.ToString();

		UpdateMissionLeftTime();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateMissionLeftTime();
	}


	void UpdateMissionLeftTime() {
		int leftTime = DailyMissionManager.Instance.MissionLeftTime;

		if( leftTime != m_lastLeftTime ) {
			// Splits the remaining seconds into clock fields, e.g. 3725 gives 01:02:05; the %86400
			// drops whole days, so hours stay below 24.
			int hour = (leftTime%86400) / 3600;
			int min = (leftTime%3600) / 60;
			int second = (leftTime%60);

			textLeftTimeHour.text	= string.Format("{0:00}", hour);
			textLeftTimeMin.text 	= string.Format("{0:00}", min);
			textLeftTimeSecond.text = string.Format("{0:00}", second);

			m_lastLeftTime = leftTime;
		}
	}
	
	public void OpenPopup() {		
		gameObject.SetActiveRecursively(true);
	}
	
	public void ClosePopup() {
		gameObject.SetActiveRecursively(false);
	}


	void MyClickFunction(GameObject go) {
		ClosePopup();
	}
}
