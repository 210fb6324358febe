// Stand-in for NGUI's UITweener and TweenPosition/Scale/Rotation/Color/Alpha (not NGUI): run on Time in Update, then notify when done.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each Update after the delay advances a factor by elapsed time over duration, wraps it for Loop
/// and reflects it for PingPong, then eases it, maps it through animationCurve and hands it to the
/// subclass's OnUpdate. A Once tween that reaches its end samples the final value, disables itself
/// and runs onFinished and then the eventReceiver message, with current set to it only during those
/// calls.
/// </summary>
public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = linearCurve();
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	private float mFactor;
	private float mDirection = 1f;
	private bool mStarted;
	private float mStartTime;

	private static AnimationCurve linearCurve() {
		return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
	}

	private float now { get { return ignoreTimeScale ? Time.unscaledTime : Time.time; } }

	void Update() {
		if (!mStarted) {
			mStarted = true;
			mStartTime = now + delay;
		}
		if (now < mStartTime) {
			return;
		}
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor += duration > 0f ? mDirection * dt / duration : mDirection;
		if (style == Style.Loop) {
			if (mFactor > 1f || mFactor < 0f) {
				mFactor -= Mathf.Floor(mFactor);
			}
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 2f - mFactor;
				mDirection = -mDirection;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mDirection = -mDirection;
			}
		}
		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			finish();
		} else {
			Sample(mFactor, false);
		}
	}

	private void finish() {
		UITweener previous = current;
		current = this;
		try {
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) {
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		} finally {
			current = previous;
		}
	}

	public void Sample(float _factor, bool _isFinished) {
		float f = ease(Mathf.Clamp01(_factor));
		OnUpdate(animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(f) : f, _isFinished);
	}

	private float ease(float _f) {
		switch (method) {
			case Method.EaseIn: return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - _f));
			case Method.EaseOut: return Mathf.Sin(0.5f * Mathf.PI * _f);
			case Method.EaseInOut: return _f - Mathf.Sin(2f * Mathf.PI * _f) / (2f * Mathf.PI);
			case Method.BounceIn: return 1f - bounce(1f - _f);
			case Method.BounceOut: return bounce(_f);
			default: return _f;
		}
	}

	private static float bounce(float _f) {
		if (_f < 1f / 2.75f) {
			return 7.5625f * _f * _f;
		}
		if (_f < 2f / 2.75f) {
			_f -= 1.5f / 2.75f;
			return 7.5625f * _f * _f + 0.75f;
		}
		if (_f < 2.5f / 2.75f) {
			_f -= 2.25f / 2.75f;
			return 7.5625f * _f * _f + 0.9375f;
		}
		_f -= 2.625f / 2.75f;
		return 7.5625f * _f * _f + 0.984375f;
	}

	protected abstract void OnUpdate(float _factor, bool _isFinished);

	public void Play(bool _forward) {
		mDirection = _forward ? 1f : -1f;
		if (!enabled) {
			mStarted = false;
			enabled = true;
		}
		if (delay <= 0f) {
			Sample(mFactor, false);
		}
	}

	public void PlayForward() { Play(true); }

	public void ResetToBeginning() {
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public static T Begin<T>(GameObject _go, float _duration) where T : UITweener {
		T comp = _go.GetComponent<T>();
		if (comp == null) {
			comp = _go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = _duration;
		comp.style = Style.Once;
		comp.animationCurve = linearCurve();
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float _factor, bool _isFinished) { value = from * (1f - _factor) + to * _factor; }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float _factor, bool _isFinished) { value = from * (1f - _factor) + to * _factor; }
}

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float _factor, bool _isFinished) {
		value = Quaternion.Euler(from * (1f - _factor) + to * _factor);
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// This stub reads and writes only a UIWidget's colour, or else the Renderer's material colour;
	/// NGUI's TweenColor also drives Light components.
	/// </summary>
	public Color value {
		get {
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) {
				return w.color;
			}
			Renderer r = GetComponent<Renderer>();
			return r != null && r.material != null ? r.material.color : Color.white;
		}
		set {
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) {
				w.color = value;
				return;
			}
			Renderer r = GetComponent<Renderer>();
			if (r != null && r.material != null) {
				r.material.color = value;
			}
		}
	}

	protected override void OnUpdate(float _factor, bool _isFinished) { value = Color.Lerp(from, to, _factor); }

	public static TweenColor Begin(GameObject _go, float _duration, Color _color) {
		TweenColor comp = Begin<TweenColor>(_go, _duration);
		comp.from = comp.value;
		comp.to = _color;
		if (_duration <= 0f) {
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
