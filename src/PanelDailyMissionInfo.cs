/*
 * On Start, deactivates itself if daily missions are disabled; otherwise it fills the mission
 * picture and description from DailyMissionManager.
 */
using UnityEngine;

public class PanelDailyMissionInfo : MonoBehaviour {
	public UITexture photoMission;
	public UILabel textDescription;
	
	void Start () {
		if(!DailyMissionManager.Instance.IsEnableMission) {
			gameObject.SetActiveRecursively(false);
		}
		else {
			photoMission.mainTexture = DailyMissionManager.Instance.TextureMission;
			textDescription.text = DailyMissionManager.Instance.TextDescription;
		}
	}
}
