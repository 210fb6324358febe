using UnityEngine;

/// <summary>
/// Results overlay shown when a track is completed: menu, next level or retry. isShown gates every
/// button, so clicks made during the closing tween are ignored.
/// </summary>
public class VictoryView : MonoBehaviour {

	public static event System.Action viewShownEvent;
	public static event System.Action viewClosingEvent;
	public static event System.Action menuChosenEvent;
	public static event System.Action nextChosenEvent;
	public static event System.Action retryChosenEvent;

	[SerializeField] private UILabel levelTitleLabel;
	[SerializeField] private UISprite titleBackground;
	[SerializeField] private GameObject nextButton;

	private bool isShown = false;

	/// <summary>
	/// Binds the scene instance to track completion. OnDestroy removes the same handlers.
	/// </summary>
	public static void initialize(VictoryView _instanceReference) {
		VictoryView instance				= _instanceReference;

		Game.trackComplete					-= instance.onTrackComplete;
		Game.trackComplete					+= instance.onTrackComplete;

		// Leaving the level by any other way closes the view too.
		Game.levelWillExitEvent				-= instance.hide;
		Game.levelWillExitEvent				+= instance.hide;

		NGUITools.SetActive(instance.gameObject, false);
	}

	void OnDestroy() {
		Game.trackComplete					-= onTrackComplete;
		Game.levelWillExitEvent				-= hide;
	}

	private void onTrackComplete(float _playTime) {
		show();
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

	public void UI_nextSelected() {
		if (ignoreClick() || !canStartRun()) {
			return;
		}

		hide();

		if (nextChosenEvent != null) {
			nextChosenEvent.Invoke();
		}
	}

	public void UI_retrySelected() {
		if (ignoreClick() || !canStartRun()) {
			return;
		}

		hide();

		if (retryChosenEvent != null) {
			retryChosenEvent.Invoke();
		}
	}

	/// <summary>
	/// Another run needs energy, as the menu's play button does; without it the out-of-energy view
	/// is asked for and this view stays open.
	/// </summary>
	private bool canStartRun() {
		if (Energy.hasEnergy()) {
			return true;
		}
		Energy.dispatchOutOfEnergy();
		return false;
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

		NGUITools.SetActive(this.gameObject, true);
		tweenIn();
	}

	private void updateContent() {
		Leveldefinition level				= LevelPlayData.lastSelectedLevel;
		if (level != null) {
			levelTitleLabel.text			= level.trackInPartyTitle;
			// The last level of the last party has no next level to go to.
			NGUITools.SetActive(nextButton, LevelData.findNextLevel(level) != null);
		}

		LevelParty party					= LevelPlayData.lastSelectedParty;
		if (party != null && party.palette != null) {
			titleBackground.color			= party.palette.getSafeThemeColor();
		}
	}

	/// <summary>
	/// viewShownEvent fires when the grow has finished, after the finish has been scored, so the
	/// medal panel reads this run's medals.
	/// </summary>
	private void tweenIn() {
		TweenScale scale					= UITweener.Begin<TweenScale>(this.gameObject, 0.3f);
		scale.from							= Vector3.one * 0.001f;
		scale.to							= Vector3.one;
		scale.delay							= 0f;
		scale.ignoreTimeScale				= true;
		scale.eventReceiver					= this.gameObject;
		scale.callWhenFinished				= "onShown";
		scale.PlayForward();
	}

	private void onShown() {
		if (!isShown) {
			return;
		}

		if (viewShownEvent != null) {
			viewShownEvent.Invoke();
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
