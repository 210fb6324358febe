using System;
using UnityEngine;

/** Stopwatch class. **/
public class StopWatch : MonoBehaviour {

    /// Static stopwatch instance variable. ///
    private static StopWatch instance;

    /// Instance variables ///
    private float elapsed;
    /// <summary>
    /// Holds a snapshot taken by recordTime; clearTimer is the only other place that changes it.
    /// </summary>
    private float recordedTime;
	/// <summary>
	/// Begins paused, so a freshly created instance counts nothing until start or resume is called.
	/// </summary>
	private bool paused = true;

    /// Static content ///

    /** Helper function to verify instance of the stopwatch; creates one if necessary. **/
	private static void verifyInstance() {
		// Unity's overloaded null check also catches an instance that was destroyed, for example
		// on a scene change, and builds a new one.
		if(instance == null) {
			GameObject gameObject = new GameObject("StopWatch");
			instance = gameObject.AddComponent<StopWatch>();
		}
	}

	public float getTime() {
		return this.elapsed;
  }

	public void startTimer(float _from = 0) {
		this.elapsed = _from;
		this.paused = false;
		// Re-enabling is needed because stopTimer disables the component, and Update does not run
		// while it is disabled.
		this.enabled = true;
	}

	public void pauseTimer() {
		this.paused = true;
		if(!this.enabled) {
			// Only logs; the paused flag is still set, so a later start or resume can continue the
			// count.
			Debug.LogError("Timer not enabled use starttimer instead");
		}
	}

	public void resumeTimer() {
		this.paused = false;
	}

	public void recordTime() {
		this.recordedTime = this.elapsed;
	}

	public float getRecordedTimeINternal() {
		return this.recordedTime;
	}

    /** Stop and pause the timer. **/
	public void stopTimer() {
		// Disabling stops Update without touching paused, so enabling the component again resumes
		// counting at once.
		this.enabled = false;
	}

    /** Clear and reset the timer. **/
	public void clearTimer() {
		this.elapsed = 0;
		this.recordedTime = 0;
		// Leaves paused false, so the only thing holding the clock still is the disabled
		// component.
		this.paused = false;
		this.enabled = false;
	}

    /*** MonoBehaviour ***/
	private void Update() {
		if(this.paused) {
      return;
    }

		// Scaled time, so the stopwatch stops while Time.timeScale is 0.
		this.elapsed += Time.deltaTime;
	}

    /** Static timer acess. **/
	public static float getRecordedTime() {
		StopWatch.verifyInstance();
		return instance.getRecordedTimeINternal();
	}

    /** Static timer acess. **/
	public static string getTimeString() {
		StopWatch.verifyInstance();

        // Only Minutes is shown, not Hours, so 3725.5 seconds prints as "02:05:50".
        TimeSpan timeSpan = System.TimeSpan.FromSeconds(instance.elapsed);

		// The third field is hundredths of a second: 250 ms / 10 = 25.
		return string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Minutes, timeSpan.Seconds,
	        (timeSpan.Milliseconds / 10));
    }

    /** Static timer acess. Partial timer string; ie: 01:23 or 12:08 **/
    public static string getTimeStringShort() {
        verifyInstance();

        TimeSpan timeSpan = System.TimeSpan.FromSeconds(instance.elapsed);

        // With under a minute elapsed the minutes field is dropped, so 8.5 seconds prints as
        // "08:50".
        if (timeSpan.Minutes == 0) {
            return string.Format("{0:D2}:{1:D2}", timeSpan.Seconds, (timeSpan.Milliseconds / 10));
        }

        return string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Minutes, timeSpan.Seconds,
            (timeSpan.Milliseconds / 10));
    }

	/** Static timer acess returning value as float. **/
	public static float getTimeFloat() {
		StopWatch.verifyInstance();
		return instance.elapsed;
	}

    /** Static timer acess to help show the timer as a string. Used externally to timer for formatted time strings. **/
    public static string getTimeString(float _time) {
        // Exactly zero is taken to mean no time recorded and prints as placeholders.
        if (_time == 0) {
            return "--:--:--";
        }
        TimeSpan timeSpan = System.TimeSpan.FromSeconds(_time);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Minutes, timeSpan.Seconds,
            (timeSpan.Milliseconds / 10));
    }

    /** Static wrapper to stop the timer. **/
    public static void stop() {
		StopWatch.verifyInstance();
		instance.stopTimer();
	}

    /** Static wrapper to start the timer. **/
	public static void start(float _from = 0) {
		StopWatch.verifyInstance();
		instance.startTimer(_from);
	}

    /** Static wrapper to pause the timer. **/
	public static void pause() {
		StopWatch.verifyInstance();
		instance.pauseTimer();
	}

    /** Static wrapper to resume the timer. **/
	public static void resume() {
		StopWatch.verifyInstance();
		instance.resumeTimer();
	}

    /** Static wrapper to clear the timer. **/
	public static void clear() {
		StopWatch.verifyInstance();
		instance.clearTimer();
	}

    /** Static wrapper to record the current timer value. **/
	public static void recordCurrentTime() {
		StopWatch.verifyInstance();
		instance.recordTime();
	}

    /*** Static destroy; local instance only, destroy the timer instance ***/
	public static void destroyInstance() {
		if(instance != null) {
			// Destroys the whole host GameObject; the next static call creates a new one through
			// verifyInstance.
			Destroy(instance.gameObject);
			instance = null;
		}
	}
}
