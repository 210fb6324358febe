/*
 * Greys out or restores a dialog button: the background takes a color from UIColors, and the
 * UIButton component is switched off or on.
 */
using UnityEngine;

public class ValvorioButtonUI : MonoBehaviour {

	public enum DisableButtonOption {
		Positive,
		Negative
	}

    public UILabel buttonText;
    public UISprite buttonBackground;
    public UIButton buttonLogic;

	public void enable() {
		this.buttonBackground.color = UIColors.dialogButtonBackgroundEnabled;
		this.buttonLogic.enabled = true;
	}

	public void disable() {
		this.buttonBackground.color = UIColors.dialogButtonBackgroundDisabled;
		this.buttonLogic.enabled = false;
	}

}
