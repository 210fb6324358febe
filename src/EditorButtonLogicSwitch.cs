/*
 * Routes a button press to one of two UnityEvents set in the inspector. The debug event runs when
 * isDevBuild is true, and the other event runs otherwise.
 */
using UnityEngine;
using UnityEngine.Events;


public class EditorButtonLogicSwitch : MonoBehaviour {
	
	[SerializeField] private UnityEvent editorDebugCallback;
	[SerializeField] private UnityEvent properCallback;
	
	private bool isDevBuild;
	
	void Awake() {
	}
	
	public void UI_onButtonPress() {
		if (isDevBuild) {	
			if (editorDebugCallback != null) {
				editorDebugCallback.Invoke();
			}
		} else {
			if (properCallback != null) {
				properCallback.Invoke();
			}	
		}
	}
}
