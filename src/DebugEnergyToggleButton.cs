/*
 * Debug button that sets its label on Awake and only logs when clicked.
 */
using UnityEngine;
public class DebugEnergyToggleButton : MonoBehaviour {

	[SerializeField] private UILabel text;
	
	void Awake() {
		text.text = "remove this";
	}
	
	
	public void onClick() {
		Debug.Log("nothing here anymore maybe could be toggle paid free debug");
	}
}
