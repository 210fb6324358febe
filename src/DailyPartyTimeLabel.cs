/*
 * Shows the time left until DailyLevels' next update as hours and minutes. While the object is
 * enabled, the label is refreshed once per second by a coroutine and also whenever
 * dailySeedChanged fires. lockText stops both sources and pins fixed text until
 * releaseLockTextAndUpdate resumes them. isTextLocked is checked on every update path, so a locked
 * label is not overwritten.
 */
using System.Collections;
using UnityEngine;

public class DailyPartyTimeLabel : MonoBehaviour {

	private const float UPDATE_INTERVAL_SECONDS= 1f;
	[SerializeField] private UILabel label;
	
	private bool isTextLocked = false;
	
	
	
	/////////////////////////////////////////////////
	/// Public Interface
	////////////////////////////////////////////////
	
	public void releaseLockTextAndUpdate() {
		isTextLocked = false;
		// An inactive object is not restarted here, because OnEnable restarts it once it is
		// activated.
		if (gameObject.activeSelf) {
			startUpdating();
		}
	}
	
	public void lockText(string _textToDisplay) {
		
		isTextLocked = true;
		stopUpdating();
		label.text = _textToDisplay;
	}
	
	void Reset() {
		label = GetComponent<UILabel>();
	}
	
	
	/////////////////////////////////////////////////
	/// Monobehaviours lifecycle
	////////////////////////////////////////////////
	
	void OnEnable() {
		startUpdating();
	}
	
	void OnDestroy() {
		DailyLevels.dailySeedChanged -= getRemainingTime;
	}
	
	void OnDisable() {
		stopUpdating();
	}
	
	
	/////////////////////////////////////////////////
	/// Private Interface
	////////////////////////////////////////////////
	
	private void startUpdating() {
		
		if (isTextLocked) {
			return;
		}
		
		StartCoroutine(updateLabel());
		// Removing first keeps a single subscription when startUpdating runs more than once.
		DailyLevels.dailySeedChanged -= getRemainingTime;
		DailyLevels.dailySeedChanged += getRemainingTime;
	}
	
	private void stopUpdating() {
		DailyLevels.dailySeedChanged -= getRemainingTime;
		StopAllCoroutines();
	}
	
	private void getRemainingTime() {
		if (isTextLocked) {
			return;
		}
		
		var timeSpan = DailyLevels.timeToNextUpdate;
		if (timeSpan > System.TimeSpan.Zero) {
			// One extra minute rounds the display up: 0:30:20 left becomes 0:31:20 and shows
			// 00:31. Hours come from TotalHours, so 25h10m shows "25:11 TO GO". Zero or negative
			// time clears the label.
			timeSpan = timeSpan + new System.TimeSpan(0, 1, 0);
			label.text = string.Format("{0:00}:{1:00} TO GO", Mathf.FloorToInt((float)timeSpan.TotalHours), timeSpan.Minutes);
		} else {
			label.text = string.Empty;
		}
	}
	
	private IEnumerator updateLabel() {
		while (true) {
			if (isTextLocked) {
				yield break;
			}
			getRemainingTime();			
			yield return new WaitForSeconds(UPDATE_INTERVAL_SECONDS);
		}
	}
}
