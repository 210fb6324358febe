// Stand-in for iTween (not iTween): MoveTo/ScaleTo/PunchScale move or scale the object over time (ease-out), then send oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	private enum Kind { Move, Scale, Punch }

	[NonSerialized] private bool configured;
	[NonSerialized] private Kind kind;
	[NonSerialized] private float time = 1f;
	[NonSerialized] private float delay;
	[NonSerialized] private bool isLocal;
	[NonSerialized] private bool ignoreTimeScale;
	[NonSerialized] private Vector3 target;
	[NonSerialized] private Transform targetTransform;
	[NonSerialized] private bool[] axes = { true, true, true };
	[NonSerialized] private string onComplete;
	[NonSerialized] private GameObject onCompleteTarget;
	[NonSerialized] private object onCompleteParams;
	[NonSerialized] private bool started;
	[NonSerialized] private float elapsed;
	[NonSerialized] private Vector3 startValue;

	public static void MoveTo(GameObject _target, Hashtable _args) { launch(_target, Kind.Move, _args); }
	public static void ScaleTo(GameObject _target, Hashtable _args) { launch(_target, Kind.Scale, _args); }

	public static void PunchScale(GameObject _target, Vector3 _amount, float _time) {
		Hashtable args = new Hashtable();
		args["amount"] = _amount;
		args["time"] = _time;
		launch(_target, Kind.Punch, args);
	}

	public static void Stop(GameObject _target) {
		if (_target == null) {
			return;
		}
		foreach (iTween t in _target.GetComponents<iTween>()) {
			t.halt();
		}
	}

	private void halt() {
		if (kind == Kind.Punch && started && configured) {
			current = startValue;
		}
		configured = false;
		enabled = false;
		Destroy(this);
	}

	private static void launch(GameObject _target, Kind _kind, Hashtable _args) {
		if (_target == null) {
			return;
		}
		foreach (iTween running in _target.GetComponents<iTween>()) {
			if (running.configured && running.kind == _kind) {
				running.halt();
			}
		}
		Dictionary<string, object> args = new Dictionary<string, object>();
		if (_args != null) {
			foreach (DictionaryEntry e in _args) {
				args[e.Key.ToString().ToLowerInvariant()] = e.Value;
			}
		}
		iTween t = _target.AddComponent<iTween>();
		t.kind = _kind;
		// Only time sets the duration in this stub: a speed argument is ignored, unlike iTween,
		// which can use speed instead of time.
		t.time = number(args, "time", 1f);
		t.delay = number(args, "delay", 0f);
		t.isLocal = flag(args, "islocal");
		t.ignoreTimeScale = flag(args, "ignoretimescale");
		object v;
		string key = _kind == Kind.Move ? "position" : _kind == Kind.Scale ? "scale" : "amount";
		if (args.TryGetValue(key, out v) && v is Transform) {
			t.targetTransform = (Transform)v;
		} else if (args.TryGetValue(key, out v) && v is Vector3) {
			t.target = (Vector3)v;
		} else {
			t.axes = new bool[] { args.ContainsKey("x"), args.ContainsKey("y"), args.ContainsKey("z") };
			t.target = new Vector3(number(args, "x", 0f), number(args, "y", 0f), number(args, "z", 0f));
		}
		if (args.TryGetValue("oncomplete", out v) && v != null) {
			t.onComplete = v.ToString();
		}
		if (args.TryGetValue("oncompletetarget", out v)) {
			t.onCompleteTarget = v as GameObject;
		}
		if (args.TryGetValue("oncompleteparams", out v)) {
			t.onCompleteParams = v;
		}
		t.configured = true;
	}

	private static float number(Dictionary<string, object> _args, string _key, float _default) {
		object v;
		return _args.TryGetValue(_key, out v) && v != null ? Convert.ToSingle(v) : _default;
	}

	private static bool flag(Dictionary<string, object> _args, string _key) {
		object v;
		return _args.TryGetValue(_key, out v) && v is bool && (bool)v;
	}

	private Vector3 current {
		get {
			if (kind == Kind.Move) {
				return isLocal ? transform.localPosition : transform.position;
			}
			return transform.localScale;
		}
		set {
			if (kind != Kind.Move) {
				transform.localScale = value;
			} else if (isLocal) {
				transform.localPosition = value;
			} else {
				transform.position = value;
			}
		}
	}

	void Update() {
		if (!configured) {
			Destroy(this);
			return;
		}
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f) {
			delay -= dt;
			if (delay > 0f) {
				return;
			}
			dt = -delay;
		}
		if (!started) {
			started = true;
			startValue = current;
			if (targetTransform != null) {
				target = kind == Kind.Move ? (isLocal ? targetTransform.localPosition : targetTransform.position) : targetTransform.localScale;
			}
			target = new Vector3(axes[0] ? target.x : startValue.x, axes[1] ? target.y : startValue.y, axes[2] ? target.z : startValue.z);
		}
		elapsed += dt;
		float f = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (kind == Kind.Punch) {
			current = startValue + target * (Mathf.Sin(f * Mathf.PI * 3f) * (1f - f));
		} else {
			// Every move and scale eases out quadratically here: an easetype argument is ignored,
			// unlike iTween, whose default easing is easeOutExpo.
			current = Vector3.Lerp(startValue, target, 1f - (1f - f) * (1f - f));
		}
		// Every tween runs once and ends here: a looptype argument is ignored, unlike iTween,
		// which can loop or ping-pong.
		if (f < 1f) {
			return;
		}
		halt();
		if (!string.IsNullOrEmpty(onComplete)) {
			GameObject receiver = onCompleteTarget != null ? onCompleteTarget : gameObject;
			receiver.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
		}
	}
}
