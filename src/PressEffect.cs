/*
 * Radial fill effect for a PressAndHoldButton: it appears when a press starts, disappears when the
 * press ends, and its fill follows the button's pressedValue.
 */
using UnityEngine;

public class PressEffect : MonoBehaviour {

	[SerializeField] private UISprite effectSprite;
	[SerializeField] private PressAndHoldButton button;

	void Awake() {
		button.pressStartedEvent	-= show;
		button.pressStartedEvent	+= show;

		button.pressEndedEvent		-= hide;
		button.pressEndedEvent		+= hide;

		hide();
	}

	/// <summary>
	/// LateUpdate runs after every Update, so it reads the value the button advanced this frame.
	/// </summary>
	void LateUpdate() {
		effectSprite.fillAmount = button.pressedValue;
	}

	void OnDestroy() {
		button.pressStartedEvent	-= show;
		button.pressEndedEvent		-= hide;
	}

	private void hide() {
		NGUITools.SetActive(effectSprite.gameObject, false);
	}

	private void show() {
		NGUITools.SetActive(effectSprite.gameObject, true);
	}
}
