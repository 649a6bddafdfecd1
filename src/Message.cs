/*
 * Builds the pending request list. Awake fetches the requests. If there are none, it shows the
 * no-message sprite; otherwise it clones one row from the template for each Cloth request and has
 * the UIGrid lay them out. Rows call DeleteMessage to remove themselves, and OK returns to the
 * main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class Message : MonoBehaviour {
	public GameObject btnOk;
	public GameObject spriteNoMessage;
	public GameObject originalMessageOneObject;
	public Transform uiScrollRoot;
	public UIGrid uiGrid;
	
	void Awake () {
		UIEventListener.Get(btnOk).onClick += MyClickFunction;
		
		LoadMessage();
	}
	
	void LoadMessage () {
		List<FlyingBoyFacebook.FacebookRequest> requestList = FlyingBoyFacebook.Instance.GetRequestList();
		
		Debug.Log(requestList.Count.ToString());
		
		if(requestList.Count == 0) {
			spriteNoMessage.SetActiveRecursively(true);
			return;
		}
		
		spriteNoMessage.SetActiveRecursively(false);
		
		// Counts only created rows, so the alternating row backgrounds stay in sequence even when
		// other request types are skipped.
		int iOrder = 1;
		foreach(FlyingBoyFacebook.FacebookRequest item in requestList) {
			if(item.type != FlyingBoyFacebook.ERquestType.Cloth) {
				continue;
			}
			GameObject go = (GameObject)Instantiate(originalMessageOneObject);
			go.transform.parent = uiScrollRoot;
			// Resets the scale to 1 after reparenting under the scroll root.
			go.transform.localScale = new Vector3(1f,1f,1f);
			MessageOneObject oneObject = go.GetComponent<MessageOneObject>();
			oneObject.SetInfo(iOrder,item.friendName,item.friendId,item.requestId);
			Debug.Log(string.Format("{0}, {1}, {2}",item.friendName, item.friendId, item.requestId));
			iOrder++;
		}
		uiGrid.Reposition();
	}
	
	/// <summary>
	/// The row is deactivated rather than destroyed, and the grid is then laid out again.
	/// </summary>
	public void DeleteMessage (MessageOneObject messageOneObject) {
		messageOneObject.gameObject.SetActiveRecursively(false);
		uiGrid.Reposition();
	}
	
	void MyClickFunction (GameObject go) {
		if(go == btnOk) {
			SceneManager.Instance.ChangeScene(SceneManager.ESCENE.MAINMENU);
		}
	}
}
