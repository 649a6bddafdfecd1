/*
 * Shows one rank row with the local high score while no social session is valid, and deactivates
 * itself once a session is valid.
 */
using UnityEngine;

public class PanelNoLoginRank : MonoBehaviour {
	public RankOneObject rankOneObject;
	void Awake () {
		if(!FlyingBoyFacebook.Instance.IsSessionValid()) {
			rankOneObject.SetInfo(1,"FLYING BOY","me",GameData.Instance.HighScore);
		}
		else {
			gameObject.SetActiveRecursively(false);
		}
	}
	void Update () {
		if(FlyingBoyFacebook.Instance.IsSessionValid()) {
			gameObject.SetActiveRecursively(false);
		}
	}
}
