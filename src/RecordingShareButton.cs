/*
 * Share button for the last recording, driven by three flags that ValvorioEveryPlay events keep
 * current: service ready, finished recording ready, and recording enabled. Awake seeds each flag
 * from the current value before subscribing to its event. Each handler updates its flag and calls
 * checkAllConditions, which tints the background and swaps the enabled and disabled roots. A press
 * shares only when all three flags are true.
 */
using UnityEngine;

public class RecordingShareButton : MonoBehaviour {

	private bool isAvailableSystem;
	private bool isAvailableFinishedRecording;
	private bool isRecordingEnabled;

	[SerializeField] private UIGrid grid;

	[SerializeField] private GameObject rootEnabled;
	[SerializeField] private GameObject rootDisabled;

	[SerializeField] private UISprite backgroundSprite;
	[SerializeField] private Color colorEnabled;
	[SerializeField] private Color colorDisabled;

	void Awake() {
		checkServiceAvailability(ValvorioEveryPlay.status);
		ValvorioEveryPlay.statusChangedEvent	-= checkServiceAvailability;
		ValvorioEveryPlay.statusChangedEvent	+= checkServiceAvailability;

		checkRecordingStatus(ValvorioEveryPlay.getRecordingStatus());
		ValvorioEveryPlay.recordingStatusChanged-= checkRecordingStatus;
		ValvorioEveryPlay.recordingStatusChanged+= checkRecordingStatus;

		checkRecordingEnabled(ValvorioEveryPlay.isRecordingEnabled);
		ValvorioEveryPlay.recordingEnabledChangedEvent -= checkRecordingEnabled;
		ValvorioEveryPlay.recordingEnabledChangedEvent += checkRecordingEnabled;
	}

	void OnDestroy() {
		ValvorioEveryPlay.statusChangedEvent	-= checkServiceAvailability;
		ValvorioEveryPlay.recordingStatusChanged-= checkRecordingStatus;
		ValvorioEveryPlay.recordingEnabledChangedEvent -= checkRecordingEnabled;
	}

	private void checkServiceAvailability(ValvorioEveryPlay.Status _status) {
		// Decides from ValvorioEveryPlay.status rather than the argument.
		if (ValvorioEveryPlay.status == ValvorioEveryPlay.Status.Ready) {
			isAvailableSystem = true;
			NGUITools.SetActive(this.gameObject, true);
			// The grid is laid out again after the button appears or disappears, so the sibling
			// cards close or open the gap.
			grid.Reposition();
		} else {
			isAvailableSystem = false;
			NGUITools.SetActive(this.gameObject, false);
			grid.Reposition();
		}

		checkAllConditions();
	}

	private void checkRecordingStatus(ValvorioEveryPlay.RecordingStatus _status) {
		if (_status == ValvorioEveryPlay.RecordingStatus.Ready) {
			isAvailableFinishedRecording = true;
		} else {
			isAvailableFinishedRecording = false;
		}

		checkAllConditions();
	}

	private void checkRecordingEnabled(bool _isRecordingEnabled) {
		if (_isRecordingEnabled) {
			isRecordingEnabled = true;
		} else {
			isRecordingEnabled = false;
		}

		checkAllConditions();
	}

	private void checkAllConditions() {
		// Example: with the service and recording both ready but recording disabled, the result is
		// still the disabled tint, because the disabled branch below overrides this color.
		if (isAvailableSystem && isAvailableFinishedRecording) {
			backgroundSprite.color = colorEnabled;
		} else {
			backgroundSprite.color = colorDisabled;
		}

		if (isRecordingEnabled) {
			NGUITools.SetActive(rootEnabled, true);
			NGUITools.SetActive(rootDisabled, false);
		} else {
			NGUITools.SetActive(rootEnabled, false);
			NGUITools.SetActive(rootDisabled, true);
			backgroundSprite.color = colorDisabled;
		}
	}

	public void UI_press() {
		// All three flags are checked again here, because the disabled look alone does not block
		// the press.
		if (isAvailableSystem && isAvailableFinishedRecording && isRecordingEnabled) {
			ValvorioEveryPlay.shareLastRecording();
		}
	}
}
