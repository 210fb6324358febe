/*
 * Shows and hides this object as the main menu is entered and left, raising viewOpenedEvent or
 * viewClosedEvent after each change; Awake makes the newest instance the subscriber.
 */
using UnityEngine;

public class CounterView : MonoBehaviour {
	static CounterView Instance;
	public static event System.Action viewOpenedEvent;
	public static event System.Action viewClosedEvent;
	
	void Awake() {
		initialize(this);
	}
	
	void OnDestroy() {
		MainMenu.enterMenu -= show;
		MainMenu.exitMenu -= hide;
	}
	
	public static void initialize (CounterView _view) {
		Instance = _view;
		
		// Removing before adding keeps a repeated initialize from subscribing the same handler
		// twice.
		MainMenu.enterMenu -= Instance.show;
		MainMenu.enterMenu += Instance.show;
		MainMenu.exitMenu -= Instance.hide;
		MainMenu.exitMenu += Instance.hide;
	}
	
	void show() {
		NGUITools.SetActive(gameObject, true);
		if (viewOpenedEvent != null) {
			viewOpenedEvent();
		}
	}
	
	void hide() {
		NGUITools.SetActive(gameObject, false);
		if (viewClosedEvent != null) {
			viewClosedEvent();
		}
	}
}
