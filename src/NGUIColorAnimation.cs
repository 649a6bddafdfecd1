/*
 * Pushes the public color onto the sibling UIWidget every frame; ResetColor restores the value
 * held at Awake.
 */
using UnityEngine;

public class NGUIColorAnimation : MonoBehaviour {
	public Color color = new Color(1f,1f,1f,1f);
	
	private UIWidget m_widget;
	private Color m_awakeColor;
	
	void Awake () {
		m_widget = GetComponent<UIWidget>();
		m_awakeColor = color;
	}
	
	void Update () {
		m_widget.color = color;
	}
	
	public void ResetColor () {
		color = m_awakeColor;
	}
}
