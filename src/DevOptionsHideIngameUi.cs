/*
 * Toggles the in-game UI. Each press raises disableIngameUi or enableIngameUi, swaps the label
 * text, then flips the static hidden flag that all instances share.
 */
using UnityEngine;

public class DevOptionsHideIngameUi : MonoBehaviour {
	public UILabel m_label;
	
	public static event System.Action enableIngameUi;
	public static event System.Action disableIngameUi;
	public static bool hidden;
	
	void Awake() {
		m_label.text = "hide ui";
	}	
	
	public void Ui_ToggleIngame() {
		if (hidden) {
			m_label.text = "hide ui";
			if (enableIngameUi != null) {
				enableIngameUi();
			}
		} else {
			m_label.text = "show ui";
			if (disableIngameUi != null) {
				disableIngameUi();
			}
		}
		hidden = !hidden;
	}
}
