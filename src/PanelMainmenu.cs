/*
 * Holds references to both ranking panels; Awake does nothing.
 */
using UnityEngine;

public class PanelMainmenu : MonoBehaviour {
	public PanelRank panelRank;
	public PanelNoLoginRank panelNoLoginRank;

	void Awake () {
	}
}
