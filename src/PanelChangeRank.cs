/*
 * Shows the player's and a rival's name, distance score and photo side by side. StartPanel
 * activates the panel and plays the CHANGERANK effect; StopPanel only stops that effect.
 */
using UnityEngine;

public class PanelChangeRank : MonoBehaviour {
	public UILabel textMyName;
	public UILabel textMyScore;
	public UITexture textureMyPhoto;
	
	public UILabel textRivalName;
	public UILabel textRivalScore;
	public UITexture textureRivalPhoto;
	
	public void StartPanel (string myName, int myScore, string myId, string rivalName, int rivalScore, string rivalId) {
		gameObject.SetActiveRecursively(true);
		
		textMyName.text = myName;
		// A score of 120 is displayed as "120m".
		textMyScore.text = string.Format("{0}m",myScore);
		
		Texture myTexture = FlyingBoyFacebook.Instance.GetFriendPhoto(myId);
		// Falls back to the default photo when no friend photo is available.
		if(myTexture == null) {
			myTexture = FlyingBoyFacebook.Instance.GetDefaultPhoto();
		}
		// Copies the material so that this texture change does not reach other widgets sharing it.
		textureMyPhoto.material = new Material(textureMyPhoto.material);
		textureMyPhoto.mainTexture = myTexture;
		
		textRivalName.text = rivalName;
		textRivalScore.text = string.Format("{0}m",rivalScore);
		
		Texture rivalTexture = FlyingBoyFacebook.Instance.GetFriendPhoto(rivalId);
		if(rivalTexture == null) {
			rivalTexture = FlyingBoyFacebook.Instance.GetDefaultPhoto();
		}
		textureRivalPhoto.material = new Material(textureRivalPhoto.material);
		textureRivalPhoto.mainTexture = rivalTexture;
		
		AudioManager.Instance.PlayEffect(AudioManager.EEffect.CHANGERANK);
	}
	
	public void StopPanel () {
		AudioManager.Instance.StopEffect(AudioManager.EEffect.CHANGERANK);
	}
}
