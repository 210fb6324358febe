/*
 * Toggle for ValvorioEveryPlay.isRecordingEnabled. Awake copies the current setting into state and
 * shows the matching sprite root. The whole toggle is visible only while the service status is
 * Ready. Each press flips the setting through enableDelegate or disableDelegate and updates the
 * sprites to match.
 */
using System;
using UnityEngine;

public class RecordingToggle : MonoBehaviour {

	[SerializeField] private GameObject spriteRootEnabled;
	[SerializeField] private GameObject spriteRootDisabled;

	/// <summary>
	/// Local copy of the setting: it is read once in Awake and afterwards changed only by toggle,
	/// so outside changes to isRecordingEnabled are not picked up.
	/// </summary>
	private bool state;

	private Action enableDelegate;
	private Action disableDelegate;

	void Awake() {
		enableDelegate = setRecordingOn;
		disableDelegate = setRecordingOff;

		setInitialState();
		setVisualState(state);

		checkServiceAvailability(ValvorioEveryPlay.status);
		ValvorioEveryPlay.statusChangedEvent	-= checkServiceAvailability;
		ValvorioEveryPlay.statusChangedEvent	+= checkServiceAvailability;
	}

	void OnDestroy() {
		ValvorioEveryPlay.statusChangedEvent	-= checkServiceAvailability;
	}

	private void checkServiceAvailability(ValvorioEveryPlay.Status _status) {
		// Visibility follows the current ValvorioEveryPlay.status; the passed argument is not
		// read.
		if (ValvorioEveryPlay.status == ValvorioEveryPlay.Status.Ready) {
			NGUITools.SetActive(this.gameObject, true);
		} else {
			NGUITools.SetActive(this.gameObject, false);
		}
	}

	private void setRecordingOn() {
		ValvorioEveryPlay.isRecordingEnabled = true;
	}

	private void setRecordingOff() {
		ValvorioEveryPlay.isRecordingEnabled = false;
	}

	private void setInitialState() {
		state = ValvorioEveryPlay.isRecordingEnabled;
	}

	public void UI_press() {
		ButtonEffect.showEffect(this.gameObject);
		toggle();
	}

	private void toggle() { 
		if (state == true) {
			disableDelegate();
			setVisualState (false);
		} else {
			enableDelegate();
			setVisualState(true);
		}

		// The flag flips after the branch, which read the old value.
		state = !state;
	}

	private void setVisualState(bool _showAsEnabled) {
		if (_showAsEnabled == true) {
			NGUITools.SetActive(this.spriteRootEnabled, true);
			NGUITools.SetActive(this.spriteRootDisabled, false);
		} else {
			NGUITools.SetActive(this.spriteRootDisabled, true);
			NGUITools.SetActive(this.spriteRootEnabled, false);
		}
	}
}
