/*
 * Pressing switches the game version to Paid through the debug setter.
 */
using UnityEngine;

public class OpenGetFullGame : MonoBehaviour {

	public void UI_pressed() {
		GameVersion.debugSetVersion(GameVersion.Type.Paid);
	}
}
