// Stand-in for NGUI's UICheckbox: a checked state that reports its changes; radio-style in a group.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public OnStateChange onStateChange;

	bool m_isChecked;

	public bool isChecked
	{
		get { return m_isChecked; }
		set
		{
			if (m_isChecked == value) return;
			Transform root = transform.parent;
			if (value && root != null)
			{
				foreach (UICheckbox other in root.GetComponentsInChildren<UICheckbox>(true))
					if (other != this) other.isChecked = false;
			}
			m_isChecked = value;
			if (onStateChange != null) onStateChange(value);
		}
	}

	// A click checks the box (a checked one stays checked), unchecking the rest of its group.
	void OnClick()
	{
		isChecked = true;
	}
}
