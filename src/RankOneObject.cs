using UnityEngine;

/// <summary>
/// One row of the friends' ranking: place, name, score in metres, photo, and a mark on the
/// player's own row.
/// </summary>
public class RankOneObject : MonoBehaviour {
	public UILabel textOrder;
	public UILabel textName;
	public UILabel textScore;
	public UITexture texturePhoto;
	public GameObject spriteMy;
	
	public void SetInfo (int order, string name, string id, int score) {
		textOrder.text = order.ToString();
		textName.text = name;
		textScore.text = string.Format("{0}m",score);
		
		Texture texture = FlyingBoyFacebook.Instance.GetFriendPhoto(id);
		if(texture == null) {
			texture = FlyingBoyFacebook.Instance.GetDefaultPhoto();
		}
		// Each row gets its own material so the photos do not overwrite each other.
		texturePhoto.material = new Material(texturePhoto.material);
		texturePhoto.mainTexture = texture;
		
		// "me" marks the player's row without a session.
		spriteMy.SetActiveRecursively(FlyingBoyFacebook.Instance.IsMe(id));
	}
}
