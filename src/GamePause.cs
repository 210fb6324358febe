using System;
using UnityEngine;

/// <summary>
/// Pause cycle of a level: playing → paused (time stopped, PauseView opens) → resuming (time still
/// stopped while a 2 s ring fills) → playing.
/// </summary>
public static class GamePause
{
	/// <summary>
	/// One state of the cycle. onEnterEvent fires each time the cycle enters it.
	/// </summary>
	public class State
	{
		public event Action onEnterEvent;

		internal void enter()
		{
			currentState = this;

			if (onEnterEvent != null)
			{
				onEnterEvent();
			}
		}
	}

	/// <summary>
	/// Matches the fill time of ResumeDelayVisual.
	/// </summary>
	private const float RESUME_DELAY = 2.0f;

	public static readonly State paused = new State();
	public static readonly State playing = new State();
	public static readonly State resuming = new State();

	public static State currentState { get; private set; }

	private static float timeScaleBeforePause = 1f;
	private static Timer resumeTimer;

	static GamePause()
	{
		currentState = playing;
	}

	/// <summary>
	/// The pause and resume buttons (and back while paused). Input during the resume delay is
	/// ignored.
	/// </summary>
	public static void toggleStateFromInput()
	{
		if (currentState == playing)
		{
			pause();
		}
		else if (currentState == paused)
		{
			resume();
		}
	}

	private static void pause()
	{
		timeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0f;
		Game.paused = true;
		Timer.globalPause();

		paused.enter();
	}

	/// <summary>
	/// The delay runs on unscaled time, since time stays stopped until play goes on.
	/// </summary>
	private static void resume()
	{
		resuming.enter();

		if (resumeTimer == null)
		{
			resumeTimer = Timer.create();
			resumeTimer.name = "Timer-GamePauseResume";
			resumeTimer.ignoreTimeScale = true;
			resumeTimer.globallyPauseable = false;
		}
		resumeTimer.setTimer(RESUME_DELAY, resetToPlaying);
	}

	/// <summary>
	/// Enters playing at once and restores time; a pending resume delay is dropped. Used when the
	/// delay ends and when a level is restarted, changed or left. Does nothing while playing.
	/// </summary>
	public static void resetToPlaying()
	{
		if (currentState == playing)
		{
			return;
		}

		if (resumeTimer != null)
		{
			resumeTimer.resetClear();
		}

		Time.timeScale = timeScaleBeforePause;
		Game.paused = false;
		Timer.globalResume();

		playing.enter();
	}
}
