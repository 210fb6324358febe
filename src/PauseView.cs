/*
 * Pause overlay driven by GamePause and LevelSkip. Entering the paused state calls show, which
 * registers the back-button callback, fills and themes the view, and tweens it in. The quit,
 * restart and resume buttons raise static events or toggle the pause state, then call hide, and
 * skip goes to LevelSkip. hide cancels the back callback and tweens the view out before it is
 * deactivated. isShown gates both transitions and every guarded button handler, so repeated events
 * and clicks made during the tween-out are ignored.
 */
using UnityEngine;

public class PauseView : MonoBehaviour {
	private const float RESUME_DELAY = 2.0f;

	public static event System.Action viewShownEvent;
	public static event System.Action viewClosingEvent;
	public static event System.Action quitSelectedEvent;
	public static event System.Action restartSelectedEvent;
	public static event System.Action preRestartEvent;

	private Timer resumeDelayTimer;

	[SerializeField] private UILabel levelTitleLabel;
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UISprite titleBackground;
	[SerializeField] private UISprite edgeVisual;
	[SerializeField] private UISprite buttonPositiveEdgeVisual;
	[SerializeField] private UISprite buttonNegativeEdgeVisual;
	[SerializeField] private UISprite buttonPositiveIcon;
	[SerializeField] private UISprite buttonNegativeIcon;
	[SerializeField] private ResumeDelayVisual resumeDelayVisual;

	private bool isShown = false;

	public static void initialize(PauseView _instanceReference) {
		// The subscriptions are made on the passed instance, and its OnDestroy removes them.
		PauseView instance							= _instanceReference;

		GamePause.paused.onEnterEvent				-= instance.show;
		GamePause.paused.onEnterEvent				+= instance.show;

		LevelSkip.skipConfirmedEvent				-= instance.hide;
		LevelSkip.skipConfirmedEvent				+= instance.hide;

		instance.resumeDelayVisual.initialize();
	}

	private void updateTheme() { 
		// The title background and edge take the last selected party's theme color, and the icons
		// stay white.
		Color bgColor										= LevelPlayData.lastSelectedParty.palette.getSafeThemeColor();
		Color iconColor										= Color.white;

		titleBackground.color					= bgColor;
		edgeVisual.color						= bgColor;
		buttonPositiveIcon.color				= iconColor;
		buttonNegativeIcon.color				= iconColor;
	}

	public void UI_quitSelected() {
		if (ignoreClick()) {
			return;
		}

		if (quitSelectedEvent != null) {
			quitSelectedEvent.Invoke();
		}

		hide();
	}

	public void UI_restartSelected() {
		if (ignoreClick()) {
			return;
		}

		// preRestartEvent fires before restartSelectedEvent, so its listeners run before the
		// restart listeners.
		if (preRestartEvent != null) {
			preRestartEvent.Invoke();	
		}

		if (restartSelectedEvent != null) {
			restartSelectedEvent.Invoke();
		}

		hide();
	}

	public void UI_nextSelected() {
		if (ignoreClick()) {
			return;
		}

		// A skip request is ignored while an ad is showing.
		if (ValvorioAdSystem.isAdCurrentlyShown) {
			return;
		}

		LevelSkip.selectedFromUI();
	}
		
	public void UI_pauseSelected() {
		// The pause button acts only while timeScale is above 0.1, so it does nothing when time is
		// stopped or nearly stopped.
		if (Time.timeScale > 0.1f) {
			GamePause.toggleStateFromInput();
		}
	}

	public void UI_resumeSelected() {
		if (ignoreClick()) {
			return;
		}

		GamePause.toggleStateFromInput();

		hide();
	}

	void OnDestroy() {
		GamePause.paused.onEnterEvent -= show;
		LevelSkip.skipConfirmedEvent -= hide;

		if (resumeDelayTimer != null) {
			resumeDelayTimer.destroy();
			resumeDelayTimer = null;
		}
	}
		
	private void show() {
		if (isShown) {
			return;
		}

		// While the game is doing a restart confirmation, the view neither opens here nor closes
		// in hide.
		if (Game.Instance.isDoingRestartConfirmation()) {
			return;
		}

		// While the view is shown, the back button acts as Resume; hide cancels this callback.
		BackStack.addCallback(UI_resumeSelected);
		ChallengeView.viewParent			= this.transform;

		if (viewShownEvent != null) {
			viewShownEvent.Invoke();
		}

		isShown = true;
		levelTitleLabel.text				= LevelPlayData.lastSelectedLevel.trackInPartyTitle;
		updateTheme();
		LevelSkip.calculateCost();

		NGUITools.SetActive(this.gameObject, true);
		MenuViewTweener.tweenIn(this.gameObject, 0.3f);
	}

	private bool ignoreClick() {
		return !isShown;
	}

	private void tweenOut() {
		// The tween calls setInactive on this object when it finishes, so the object stays active
		// while it shrinks.
		MenuViewTweener.tweenOut(this.gameObject, this.gameObject, "setInactive");
	}

	private void setInactive() {
		NGUITools.SetActive(this.gameObject, false);
	}

	private void hide() {
		if (!isShown) {
			return;
		}

		if (Game.Instance.isDoingRestartConfirmation()) {
			return;
		}

		BackStack.cancelCurrentCallback();
		// isShown is cleared before the tween, so the button handlers ignore clicks while the view
		// shrinks.
		isShown								= false;

		ChallengeView.viewParent			= null;

		if (viewClosingEvent != null) {
			viewClosingEvent.Invoke();
		}
			
		tweenOut();
	}
}
