/*
 * Debug indicator that colors a sprite by ValvorioEveryPlay's recording status: black for
 * unavailable, green for ready, grey for paused and red for recording.
 */
using UnityEngine;

public class RecordingDebug : MonoBehaviour {

	[SerializeField] private UISprite sprite;

	void Awake() {
		ValvorioEveryPlay.recordingStatusChanged			-= onStatusChange;
		ValvorioEveryPlay.recordingStatusChanged			+= onStatusChange;
		// Applies the current status immediately, so the color is right before any change event
		// arrives.
		onStatusChange(ValvorioEveryPlay.getRecordingStatus());
	}

	void OnDestroy() {
		ValvorioEveryPlay.recordingStatusChanged			-= onStatusChange;
	}

	private void onStatusChange(ValvorioEveryPlay.RecordingStatus _status) {
		// A status outside these four cases leaves the color unchanged.
		switch(_status) {
		case ValvorioEveryPlay.RecordingStatus.Unavailable:
			sprite.color = Color.black;
			break;
		case ValvorioEveryPlay.RecordingStatus.Ready:
			sprite.color = Color.green;
			break;
		case ValvorioEveryPlay.RecordingStatus.Paused:
			sprite.color = Color.grey;
			break;
		case ValvorioEveryPlay.RecordingStatus.Recording:
			sprite.color = Color.red;
			break;
		}
	}

	private void show() {
		sprite.color = Color.green;
	}

	private void hide() {
		sprite.color = Color.red;
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Home)) {
		}
	}

}
