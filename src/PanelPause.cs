/*
 * Pause panel whose two checkboxes choose tilt or touch control. Awake wires the callbacks and
 * checks the box that matches the saved mode.
 */
using UnityEngine;

public class PanelPause : MonoBehaviour {
	public UICheckbox chkTilt;
	public UICheckbox chkTouch;
	
	void Awake () {
		chkTilt.onStateChange = OnTiltState;
		chkTouch.onStateChange = OnTouchState;
		
		chkTilt.isChecked = SettingData.Instance.CurrentControlMode == ConfigData.EControlType.TILT;
		chkTouch.isChecked = SettingData.Instance.CurrentControlMode == ConfigData.EControlType.TOUCH;
	}
	
	public void StartPanel () {
		gameObject.SetActiveRecursively(true);
		// Uses the legacy animation component attached to this object.
		animation.Play();
	}
	
	public void EndPanel () {
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Only a checked state writes the mode; an unchecked event changes nothing.
	/// </summary>
	void OnTiltState (bool state) {
		if(state) {
			SettingData.Instance.CurrentControlMode = ConfigData.EControlType.TILT;
		}
	}
	
	void OnTouchState (bool state) {
		if(state) {
			SettingData.Instance.CurrentControlMode = ConfigData.EControlType.TOUCH;
		}
	}
}
