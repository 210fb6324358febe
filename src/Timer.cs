using UnityEngine;
using System;

/** Robust and simple timer class.
 *  Can be instantiated as a global Timer with static wrapper functions. */
public class Timer : MonoBehaviour {

//--Static events--//
    public static event Action globalPauseEvent;		/** Pause ALL pausable timers. **/
    /// <summary>
    /// Subscriptions are static, so each timer must remove its handlers before it is destroyed.
    /// </summary>
    public static event Action globalResumeEvent;

//--Public events--//
    public event Action timerReachedZero;				/** Fires when the internal timer count reaches zero. **/

//--Public Timer Settings--//
    public float timeLeft { get; private set; }			/** Public timeLeft (If you use the events/delegates, ignore this. **/
    public bool isLooping;					/** If true, refires Timer.timerReachedZero event on a loop. **/
    public bool running { get; private set; }				/** Read only, is the timer running/counting down? **/
    private bool m_globallyPauseable;
    /// <summary>
    /// Each timer is subscribed to at most one of the two global events: pause while running,
    /// resume while paused.
    /// </summary>
    public bool globallyPauseable { get { return m_globallyPauseable; } set { m_globallyPauseable = value;

			//--Remove any existing pause/resume listeners--//
            globalPauseEvent 	-= this.pause;
			// Removing first keeps repeated assignments from adding duplicate handlers.
			globalResumeEvent 	-= this.resume;

			//--Check if this timer should be(come) pausable--//
			if(m_globallyPauseable == true) {
				if(this.paused == true) {						/** If the timer is currently paused, add a resume event. **/
					globalResumeEvent 	+= this.resume;
				} else {										/** If the timer is currently unpaused, add a pause event. **/
					globalPauseEvent 	+= this.pause;
				}
			}
		}
    }
    public bool ignoreTimeScale;

//--Instance Variables--//
    private bool paused;

    /// <summary>
    /// Used to restart a looping timer at its full duration.
    /// </summary>
    private float lastTimerWait;							/** Used to store a looping timer value for looping timers. **/

    /// <summary>
    /// Guards a timer restarted from inside its own callback: looping and clearing are skipped on
    /// that frame.
    /// </summary>
    private int timerSetOnFrame;

//--Static wrapper functions--//
    /** Pause ALL other timers that are set to pauseable. **/
    public static void globalPause() {
        if (globalPauseEvent != null) {
            globalPauseEvent();
        }
    }
    /** Resume ALL other timers that are set to pauseable. **/
    public static void globalResume() {
        if (globalResumeEvent != null) {
            globalResumeEvent();
        }
    }

    /** Creates timer on a new GameObject and attaches this script to it. **/
    public static Timer create() {
        GameObject obj = new GameObject("Timer");
        Timer timerObject = obj.AddComponent<Timer>();
        return timerObject;
    }

    /** Helper function; !ILLEGAL! use static wrappers instead. Creates a self destructing timer that invokes an action when time is up. **/
    public static Timer doThisAndSelfDestruct(float _timerDuration = -1f, Action _onCompleteCallback = null) {
        // Gives null instead of a timer when there is no callback or the duration is not positive.
        if (_onCompleteCallback == null || _timerDuration <= 0f) {
            return null;
        }
        GameObject hostObject = new GameObject("Timer-AutoDestruct");
        Timer timer = hostObject.AddComponent<Timer>();
        Action action = delegate(){
			_onCompleteCallback(); 	//Passed in callback
			// Destroying the host runs OnDestroy, which removes the static event handlers.
			Destroy(hostObject);    //Then remove host object
        };
        timer.setTimer(_timerDuration, action);
        return timer;
    }

//--Monobehaviour--//
    public void Awake() {
        paused = false;
        running = false;

        // Only a globally pauseable timer joins the global pause; removing first keeps a single
        // subscription.
        globalPauseEvent -= this.pause;
        if (m_globallyPauseable) globalPauseEvent += this.pause;
    }

    public void Update() {
        //--Check the timer values and timer mode--//
        if (paused) {						/** Allow external/user pausing to override the global pause. **/
            return;
        } else if (!running) {
			return;
		}
        if (ignoreTimeScale) {
            timeLeft -= Time.unscaledDeltaTime;			/** Ignore the game speed modifier (ie: Game paused but timers still count down.). **/
        } else {
            timeLeft -= Time.deltaTime;					/** Factor the game speed modifier. (ie: Game paused, timers are paused). **/
        }

        // The overshoot is dropped, so a looping timer drifts late by up to one frame per cycle.
        if (timeLeft <= 0) {
            immediateFinish();							/** Timeleft countdown finished, stop everything, and fire the timerReachedZero event. **/
        }
    }

    private void immediateFinish() {
        timeLeft = 0;
        running = false;
        if (timerReachedZero != null) {
            // Listeners may call setTimer from here; that updates timerSetOnFrame and skips the
            // reset below.
            timerReachedZero();
        }
        // Equal only when setTimer ran on this frame, either inside the callback or before it; the
        // new setup is then left untouched.
        if (Time.frameCount != this.timerSetOnFrame) {
            if (isLooping) {
                timeLeft = this.lastTimerWait;
                running = true;
            } else {
                // A finished timer that does not loop drops its listeners so they fire only once.
                timerReachedZero = null;
            }
        }
    }
    
    public void forceImmediateFinish() {
        // Stopped timers are ignored, so listeners never get a second zero event.
        if (!running) {
            return;
        }
        immediateFinish();
    }

    /** Reset the timer. Doesn't destroy the script or timer from the scene. **/
    public void resetClear() {
        timerReachedZero = null;
        isLooping = false;
        running = false;
        // Global subscriptions stay as they are; only the countdown state is cleared.
        paused = false;
    }

    /** Set the wait value for the timer (seconds, eg: 5.0f means 5 seconds from now) and an event to call after this interval. **/
    public void setTimer(float _timerWait, Action _eventListener, bool _autoLoop = false) {
        // Recorded so that immediateFinish can tell when a timer was set again on the frame it
        // finished.
        timerSetOnFrame = Time.frameCount;
        // Replaces every earlier listener; a single setTimer never stacks callbacks.
        timerReachedZero = null; // reset it from any previous timers
        timerReachedZero += _eventListener;
        timeLeft = _timerWait;
        lastTimerWait = _timerWait;
        isLooping = _autoLoop;
        running = true;
    }

    /** Pause the timer. Leaves the current timeLeft value unchanged. **/
    public void pause() {
		globalPauseEvent 	-= this.pause;
		globalResumeEvent 	-= this.resume;
		// Removed before being added, so a second pause leaves a single resume handler.
		if (m_globallyPauseable) globalResumeEvent 	+= this.resume;
        paused = true;
    }
    /** Resume the timer from wherever it was last paused. **/
    public void resume() {
		globalResumeEvent 	-= this.resume;
		globalPauseEvent 	-= this.pause;
		// Removed before being added, so a pauseable timer is subscribed only to pause again.
		if (m_globallyPauseable) globalPauseEvent	+= this.pause;
        paused = false;
    }
    /** Destroys the timer. Useful for clearing instances that keep being recreated. **/
    public void destroy() {
		globalPauseEvent 	-= this.pause;
		globalResumeEvent 	-= this.resume;
        running = false;
        timerReachedZero = null;
        // Destroy also runs OnDestroy, which calls this method again; the removals and resets are
        // harmless the second time.
        Destroy(this.gameObject);
    }

    public void OnDestroy() {
        destroy();
    }
}
