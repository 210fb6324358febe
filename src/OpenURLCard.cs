/*
 * Pressing asks ValvorioURLOpener to open urlAddress once the user confirms.
 */
using UnityEngine;

public class OpenURLCard : MonoBehaviour {

	public string urlAddress;

	public void UI_pressed() {
		ValvorioURLOpener.openURL(urlAddress);
	}

}
