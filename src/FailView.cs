using UnityEngine;

/// <summary>
/// Game-over overlay shown when the player dies: back to the menu or retry. isShown gates every
/// button, so clicks made during the closing tween are ignored.
/// </summary>
public class FailView : MonoBehaviour {
	private const float SHOW_DELAY = 0.5f;

	public static event System.Action viewShowingEvent;
	public static event System.Action viewClosingEvent;
	public static event System.Action menuChosenEvent;
	public static event System.Action retryChosenEvent;

	[SerializeField] private UILabel levelTitleLabel;
	[SerializeField] private UISprite titleBackground;

	private bool isShown = false;
	private bool trackCompleted = false;

	/// <summary>
	/// Binds the scene instance to deaths. OnDestroy removes the same handlers.
	/// </summary>
	public static void initialize(FailView _instanceReference) {
		FailView instance					= _instanceReference;

		DeathCondition.deathConditionTriggered	-= instance.onDeath;
		DeathCondition.deathConditionTriggered	+= instance.onDeath;

		Game.trackComplete					-= instance.onTrackComplete;
		Game.trackComplete					+= instance.onTrackComplete;

		Game.trackLoaded					-= instance.onTrackLoaded;
		Game.trackLoaded					+= instance.onTrackLoaded;

		// Leaving the level by any other way closes the view too.
		Game.levelWillExitEvent				-= instance.hide;
		Game.levelWillExitEvent				+= instance.hide;

		NGUITools.SetActive(instance.gameObject, false);
	}

	void OnDestroy() {
		DeathCondition.deathConditionTriggered	-= onDeath;
		Game.trackComplete					-= onTrackComplete;
		Game.trackLoaded					-= onTrackLoaded;
		Game.levelWillExitEvent				-= hide;
	}

	private void onDeath(DeathCondition.DeathStyle _style) {
		// A finished track shows the results, not a game over.
		if (trackCompleted) {
			return;
		}
		show();
	}

	private void onTrackComplete(float _playTime) {
		trackCompleted						= true;
	}

	private void onTrackLoaded() {
		trackCompleted						= false;
	}

	public void UI_menuSelected() {
		if (ignoreClick()) {
			return;
		}

		// Closed before the event, so a menu that opens its own level info keeps the medal panel.
		hide();

		if (menuChosenEvent != null) {
			menuChosenEvent.Invoke();
		}
	}

	/// <summary>
	/// A retry needs energy, as the menu's play button does; without it the out-of-energy view is
	/// asked for and this view stays open.
	/// </summary>
	public void UI_retrySelected() {
		if (ignoreClick()) {
			return;
		}

		if (!Energy.hasEnergy()) {
			Energy.dispatchOutOfEnergy();
			return;
		}

		hide();

		if (retryChosenEvent != null) {
			retryChosenEvent.Invoke();
		}
	}

	private bool ignoreClick() {
		return !isShown;
	}

	private void show() {
		if (isShown) {
			return;
		}

		// While open, the back button goes to the menu. hide cancels this callback.
		BackStack.addCallback(UI_menuSelected);
		ChallengeView.viewParent			= this.transform;
		isShown								= true;

		updateContent();

		// The view starts shrunk and grows after a short delay, so the crash stays in sight first.
		this.transform.localScale			= Vector3.one * 0.001f;
		NGUITools.SetActive(this.gameObject, true);

		if (viewShowingEvent != null) {
			viewShowingEvent.Invoke();
		}

		TweenScale scale					= UITweener.Begin<TweenScale>(this.gameObject, 0.3f);
		scale.from							= Vector3.one * 0.001f;
		scale.to							= Vector3.one;
		scale.delay							= SHOW_DELAY;
		scale.ignoreTimeScale				= true;
		scale.eventReceiver					= null;
		scale.callWhenFinished				= null;
		scale.PlayForward();
	}

	private void updateContent() {
		Leveldefinition level				= LevelPlayData.lastSelectedLevel;
		if (level != null) {
			levelTitleLabel.text			= level.trackInPartyTitle;
		}

		LevelParty party					= LevelPlayData.lastSelectedParty;
		if (party != null && party.palette != null) {
			titleBackground.color			= party.palette.getSafeThemeColor();
		}
	}

	private void setInactive() {
		NGUITools.SetActive(this.gameObject, false);
	}

	private void hide() {
		if (!isShown) {
			return;
		}

		// Cancels the callback pushed in show. isShown drops at once, before the tween starts.
		BackStack.cancelCurrentCallback();
		isShown								= false;

		ChallengeView.viewParent			= null;

		if (viewClosingEvent != null) {
			viewClosingEvent.Invoke();
		}

		MenuViewTweener.tweenOut(this.gameObject, this.gameObject, "setInactive");
	}
}
