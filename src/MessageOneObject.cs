/*
 * A single request row. SetInfo fills in the name, the photo and an alternating background, and
 * keeps the request id. Accept deletes that request and asks the owning Message to hide this row.
 */
using UnityEngine;

public class MessageOneObject : MonoBehaviour {
	public GameObject btnAccept;
	
	public GameObject spriteBack1;
	public GameObject spriteBack2;
	public UILabel textName;
	public UITexture texturePhoto;
	
	public Message message;
	
	private string m_requestId;
	
	void Awake () {
		UIEventListener.Get(btnAccept).onClick += MyClickFunction;
	}
	
	public void SetInfo (int order, string name, string facebookId, string requestId) {
		// Odd orders show spriteBack1 and even orders show spriteBack2, so row 1 uses back1 and
		// row 2 uses back2.
		spriteBack1.SetActiveRecursively(order%2 == 1);
		spriteBack2.SetActiveRecursively(order%2 == 0);
		
		textName.text = name;
		
		Texture texture = FlyingBoyFacebook.Instance.GetFriendPhoto(facebookId);
		if(texture == null) {
			texture = FlyingBoyFacebook.Instance.GetDefaultPhoto();
		}
		
		// Copies the material so that setting this row's texture leaves other rows sharing the
		// original material untouched.
		texturePhoto.material = new Material(texturePhoto.material);
		texturePhoto.mainTexture = texture;
		
		m_requestId = requestId;
	}
	
	void MyClickFunction (GameObject go) {
		if(go == btnAccept) {
			FlyingBoyFacebook.Instance.DeleteRequest(FlyingBoyFacebook.ERquestType.Cloth,m_requestId);
			message.DeleteMessage(this);
		}
	}
}
