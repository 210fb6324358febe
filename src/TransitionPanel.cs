using System;
using UnityEngine;

/// <summary>
/// Full-screen cover between the menu and a level. Choosing a level fades it in; when it fully
/// covers the screen fadeCompleteEvent fires (the level is started then, and its loading tip is
/// added under this panel); once the track has loaded it fades out again.
/// </summary>
public class TransitionPanel : MonoBehaviour
{
	public static event Action fadeCompleteEvent;

	public static TransitionPanel Instance { get; private set; }

	[SerializeField] private UIWidget fadeWidget;
	[SerializeField] private float fadeDuration = 0.5f;

	private enum FadeState { Clear, FadingIn, Covered, FadingOut }

	private FadeState state = FadeState.Clear;
	private float alpha;

	/// <summary>
	/// Removing each handler before adding it keeps one subscription if initialize runs again.
	/// </summary>
	public static void initialize(TransitionPanel _instanceReference)
	{
		Instance = _instanceReference;

		MainMenuView.goToLevelEvent -= Instance.fadeIn;
		MainMenuView.goToLevelEvent += Instance.fadeIn;

		Game.trackLoadedFirstTimeEvent -= Instance.fadeOut;
		Game.trackLoadedFirstTimeEvent += Instance.fadeOut;

		// Leaving a level while still covered (e.g. a failed load) must not leave the menu dark.
		Game.levelWillExitEvent -= Instance.fadeOut;
		Game.levelWillExitEvent += Instance.fadeOut;

		NGUITools.SetActive(Instance.gameObject, true);
		Instance.setAlpha(0f);
		Instance.state = FadeState.Clear;
	}

	private void OnDestroy()
	{
		MainMenuView.goToLevelEvent -= fadeIn;
		Game.trackLoadedFirstTimeEvent -= fadeOut;
		Game.levelWillExitEvent -= fadeOut;
		if (Instance == this)
		{
			Instance = null;
		}
	}

	private void fadeIn()
	{
		if (state == FadeState.FadingIn || state == FadeState.Covered)
		{
			return;
		}
		state = FadeState.FadingIn;
	}

	private void fadeOut()
	{
		if (state == FadeState.Clear || state == FadeState.FadingOut)
		{
			return;
		}
		state = FadeState.FadingOut;
	}

	/// <summary>
	/// Runs on unscaled time, so the fade goes on whatever the game's time scale is.
	/// </summary>
	private void Update()
	{
		float step = (fadeDuration > 0f) ? Time.unscaledDeltaTime / fadeDuration : 1f;

		switch (state)
		{
			case FadeState.FadingIn:
				setAlpha(alpha + step);
				if (alpha >= 1f)
				{
					state = FadeState.Covered;
					if (fadeCompleteEvent != null)
					{
						fadeCompleteEvent();
					}
				}
				break;

			case FadeState.FadingOut:
				setAlpha(alpha - step);
				if (alpha <= 0f)
				{
					state = FadeState.Clear;
				}
				break;
		}
	}

	/// <summary>
	/// The cover is only active while it shows, so a clear panel catches no input.
	/// </summary>
	private void setAlpha(float _alpha)
	{
		alpha = Mathf.Clamp01(_alpha);
		if (fadeWidget == null)
		{
			return;
		}
		fadeWidget.alpha = alpha;
		if (fadeWidget.gameObject != gameObject)
		{
			NGUITools.SetActive(fadeWidget.gameObject, alpha > 0f);
		}
	}
}
