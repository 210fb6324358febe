using UnityEngine;

/// <summary>
/// Welcome screen shown on the first launch only. Its one button takes the player straight into
/// the first tutorial level (LevelData.forcedTutorialEntry), without the energy check of the menu's
/// play button. Once pressed it is never shown again.
/// </summary>
public class IntroView : MonoBehaviour {
	private const string KEY_INTRO_SHOWN = "IntroShown";

	private bool isShown = false;

	public static void initialize(IntroView _instanceReference) {
		IntroView instance					= _instanceReference;

		if (PLayerPrefsHelper.getBool(KEY_INTRO_SHOWN)) {
			NGUITools.SetActive(instance.gameObject, false);
		} else {
			instance.show();
		}
	}

	public void UI_playSelected() {
		if (!isShown) {
			return;
		}

		isShown								= false;
		PLayerPrefsHelper.setBool(KEY_INTRO_SHOWN, true);
		PlayerPrefs.Save();

		MenuViewTweener.tweenOut(this.gameObject, this.gameObject, "setInactive");

		LevelData.forcedTutorialEntry();
	}

	private void show() {
		isShown								= true;
		NGUITools.SetActive(this.gameObject, true);
		MenuViewTweener.tweenIn(this.gameObject, 0.3f);
	}

	private void setInactive() {
		NGUITools.SetActive(this.gameObject, false);
	}
}
