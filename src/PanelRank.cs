/*
 * Friend leaderboard. Each frame, once a session is valid and the ranks are not yet loaded, it
 * builds one row per friend and lets the UIGrid lay them out.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelRank : TransformMonoBehaviour {
	public GameObject originalRankOneObject;
	public Transform uiGridTransform;
	public UIGrid uiGrid;
	
	private bool m_isSessionValid;
	private bool m_isLoadRank;
	
	private Vector3 m_startPos;
	
	void Awake () {
		m_isSessionValid = FlyingBoyFacebook.Instance.IsSessionValid();
		
		m_startPos = transform.localPosition;
		
		ShowPanel(true);
	}
	
	void Update () {
		bool bSessionValid = FlyingBoyFacebook.Instance.IsSessionValid();
		// Only records the change from invalid to valid; later drops in validity leave
		// m_isSessionValid true.
		if(!m_isSessionValid && bSessionValid) {
			ShowPanel(true);
			m_isSessionValid = bSessionValid;
		}
		
		if(bSessionValid) {
			if(!m_isLoadRank) {
				LoadRank();
			}
		}
	}
	
	void LoadRank () {
		List<FlyingBoyFacebook.FriendOne> friendList = FlyingBoyFacebook.Instance.GetFriendList();

		Debug.Log("LoadRank : " + friendList.Count.ToString());
		
		// Returns without setting m_isLoadRank, so LoadRank runs again on the next frame until
		// friends arrive.
		if(friendList.Count == 0) {
			return;
		}
		
		int iOrder = 1;
		foreach(FlyingBoyFacebook.FriendOne item in friendList) {
			GameObject go = (GameObject)Instantiate(originalRankOneObject);
			go.transform.parent = uiGridTransform;
			go.transform.localScale = new Vector3(1f,1f,1f);
			// Zero-padded names such as 0001 and 0002 sort alphabetically in the same order as the
			// ranks.
			go.name = string.Format("{0:0000}",iOrder);
			RankOneObject oneObject = go.GetComponent<RankOneObject>();
			oneObject.SetInfo(iOrder,item.name,item.id,item.score);
			iOrder++;
		}
		
		uiGrid.Reposition();
		
		m_isLoadRank = true;
	}
	
	/// <summary>
	/// Showing restores the local position captured in Awake.
	/// </summary>
	void ShowPanel (bool isShow) {
		if(!isShow) {
			transform.localPosition = ConfigData.HIDE_POSITION;
		}
		else {
			transform.localPosition = m_startPos;
		}
	}
}
