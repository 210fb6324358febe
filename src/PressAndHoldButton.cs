/*
 * Hold-to-confirm button. A press starts timing in Update with unscaled time, and pressedValue
 * rises from 0 to 1 over fullPressTime. Reaching 1 fires fullPressEvent and releases the button.
 * Letting go earlier fires shortTapEvent instead, and hovering out releases without firing either
 * event.
 */
using UnityEngine;

public class PressAndHoldButton : MonoBehaviour {

	private enum PressState
	{
		Free		= 0,
		Pressing	= 1
	}

	public float fullPressTime = 1.0f;
	public UnityEngine.Events.UnityEvent fullPressEvent;
	public UnityEngine.Events.UnityEvent shortTapEvent;

	private PressState state;

	public event System.Action pressStartedEvent;
	public event System.Action pressEndedEvent;

	public float pressedValue { get; private set; }
	public float pressedTime { get; private set; }

	public void UI_onPress() {
		if (state == PressState.Free) {
			startPress();
		}
	}

	public void UI_onRelease() {
		if (state == PressState.Pressing) {
			release();
			// This is reached only if the hold had not completed, because completion already set
			// the state to Free.
			if (shortTapEvent != null) {
				shortTapEvent.Invoke();
			}
		}
	}

	public void UI_onHoverOut() {
		release();
	}

	private void startPress() {
		state				= PressState.Pressing;
		pressedTime			= 0.0f;

		if (pressStartedEvent != null) {
			pressStartedEvent.Invoke();
		}
	}

	void Update() {
		if (state == PressState.Pressing) {
			pressedTime		+= Time.unscaledDeltaTime;
			// Example: with fullPressTime 1.0, after 0.5 seconds of holding the value is 0.5.
			pressedValue	= pressedTime / fullPressTime;

			if (pressedValue >= 1.0f) {
				pressedValue = 1.0f;
				if (fullPressEvent != null) {
					fullPressEvent.Invoke();
				}
				release();
			}
		}
	}

	private void release() {
		state				= PressState.Free;
		// pressedValue keeps its last value after release; only pressedTime returns to zero.
		pressedTime			= 0.0f;

		if (pressEndedEvent != null) {
			pressEndedEvent.Invoke();
		}
	}
}
