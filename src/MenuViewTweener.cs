/*
 * Static helpers that scale a GameObject between full size and nearly zero with NGUI TweenScale.
 * They ignore Time.timeScale, so they still run while the game is paused.
 */
using UnityEngine;

public class MenuViewTweener : MonoBehaviour {

	public static void tweenOut(GameObject tweenObject, GameObject eventreceiver = null, string methodname = null) {
		TweenScale scale			= UITweener.Begin<TweenScale>(tweenObject, 0.2f);
		// Shrinks to 0.001 rather than zero over 0.2 seconds, after a 0.1 second delay.
		scale.to					= Vector3.one * 0.001f;
		scale.from					= Vector3.one;
		scale.delay					= 0.1f;
		scale.ignoreTimeScale		= true;

		if (eventreceiver != null) {
			scale.eventReceiver		= eventreceiver;
		}

		// When the tween ends, the named method is called on eventreceiver; PauseView uses this to
		// deactivate itself.
		if (!string.IsNullOrEmpty(methodname)) {
			scale.callWhenFinished	= methodname;
		}

		scale.PlayForward();
	}

	public static void tweenIn(GameObject tweenObject, float duration = 0.3f) {
		TweenScale scale			= UITweener.Begin<TweenScale>(tweenObject, duration);
		scale.from					= Vector3.one * 0.001f;
		scale.to					= Vector3.one;
		scale.ignoreTimeScale		= true;

		scale.PlayForward();
	}

}
