// Stand-in for NGUI's EventDelegate, UIButton, UIEventTrigger and UICamera (not NGUI); UICamera.Click is the host's and tests' finger.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate {
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	[NonSerialized] private Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback _callback) { mCallback = _callback; }

	public bool Execute() {
		if (mCallback != null) {
			mCallback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) {
			return false;
		}
		if (Messages.has(target, methodName)) {
			return Messages.call(target, methodName);
		}
		// When the target lacks the method, this searches the object's other components, which
		// NGUI's EventDelegate does not, so a method on a sibling component fires here but not in
		// NGUI.
		foreach (MonoBehaviour b in target.gameObject.GetComponents<MonoBehaviour>()) {
			if (Messages.has(b, methodName)) {
				return Messages.call(b, methodName);
			}
		}
		Debug.LogWarning("EventDelegate: no method " + methodName + " on " + target.gameObject.name);
		return false;
	}

	public static EventDelegate Add(List<EventDelegate> _list, Callback _callback) { return Add(_list, _callback, false); }

	public static EventDelegate Add(List<EventDelegate> _list, Callback _callback, bool _oneShot) {
		if (_list == null) {
			return null;
		}
		EventDelegate d = new EventDelegate(_callback);
		d.oneShot = _oneShot;
		_list.Add(d);
		return d;
	}

	public static void Execute(List<EventDelegate> _list) {
		if (_list == null) {
			return;
		}
		foreach (EventDelegate d in _list.ToArray()) {
			if (d == null) {
				continue;
			}
			if (d.oneShot) {
				_list.Remove(d);
			}
			d.Execute();
		}
	}
}

public class UIButton : MonoBehaviour {
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled {
		get {
			Collider c = GetComponent<Collider>();
			// Here a button without a collider counts as enabled, while NGUI's UIButton counts it
			// as disabled and does not click it.
			return enabled && (c == null || c.enabled);
		}
		set {
			Collider c = GetComponent<Collider>();
			if (c != null) {
				c.enabled = value;
			} else {
				enabled = value;
			}
		}
	}

	void OnClick() {
		if (!isEnabled || current != null) {
			return;
		}
		current = this;
		try {
			EventDelegate.Execute(onClick);
		} finally {
			current = null;
		}
	}
}

public class UIEventTrigger : MonoBehaviour {
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnPress(bool _pressed) { run(_pressed ? onPress : onRelease); }
	void OnClick() { run(onClick); }

	private void run(List<EventDelegate> _list) {
		if (!enabled || current != null) {
			return;
		}
		current = this;
		try {
			EventDelegate.Execute(_list);
		} finally {
			current = null;
		}
	}
}

public class UICamera : MonoBehaviour {
	// Sends OnPress(true), OnPress(false) and OnClick to _go, as a tap on it would; false if _go
	// cannot be touched (null, inactive, or its collider disabled).
	public static bool Click(GameObject _go) {
		if (!touchable(_go)) {
			return false;
		}
		_go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		_go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		_go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	private static bool touchable(GameObject _go) {
		if (_go == null || !_go.activeInHierarchy) {
			return false;
		}
		Collider c = _go.GetComponent<Collider>();
		return c == null || c.enabled;
	}
}
