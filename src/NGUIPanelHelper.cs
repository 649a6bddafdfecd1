/*
 * Hides a panel by moving it to ConfigData.HIDE_POSITION and shows it by restoring the saved local
 * position, then notifies subclasses through OnShow.
 */
using UnityEngine;

public class NGUIPanelHelper : TransformMonoBehaviour {
	private Vector3 m_panelPosition = new Vector3();
	private bool m_isShow = true;
	
	public void Show (bool isShow) {
		// Ignoring repeated calls keeps a second hide from overwriting the saved position with the
		// hide position.
		if(isShow == m_isShow) {
			return;
		}
		if ( isShow) {
			transform.localPosition = m_panelPosition;
		}
		else {
			m_panelPosition = transform.localPosition;
			transform.position = ConfigData.HIDE_POSITION;
		}
		m_isShow = isShow;
		OnShow(m_isShow);
	}
	
	public bool IsShow {
		get {
			return m_isShow;
		}
	}
	
	protected virtual void OnShow (bool isShow) {
		
	}
}
