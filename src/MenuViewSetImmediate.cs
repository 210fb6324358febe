/*
 * Debug helper: each release of P increments tempIndex and raises setImmediate with
 * buttons[tempIndex % 3], cycling through the first three buttons.
 */
using UnityEngine;

public class MenuViewSetImmediate : MonoBehaviour {

	public static event System.Action<MenuViewButton> setImmediate;

	public MenuViewButton[] buttons;
	public int tempIndex;

	void Update() {
		if (Input.GetKeyUp(KeyCode.P)) {
			tempIndex++;
			setImmediate.Invoke(buttons[tempIndex % 3]);
		}
	}
}
