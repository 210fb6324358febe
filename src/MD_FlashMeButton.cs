using System.Collections;
using UnityEngine;

/// <summary>
/// Flashes a widget to the flash colour and back a few times, ending on myOriginalColor. The owner
/// keeps myOriginalColor in step with the widget's theme colour.
/// </summary>
public class MD_FlashMeButton : MonoBehaviour {

	public Color myOriginalColor = Color.white;

	[SerializeField] UIWidget widget;
	[SerializeField] Color flashColor = Color.white;
	[SerializeField] int flashCount = 3;
	[SerializeField] float flashDuration = 0.3f;

	Coroutine flashTask;

	public void flash() {
		if (widget == null) {
			widget = GetComponent<UIWidget>();
		}
		if (widget == null) {
			return;
		}

		stopFlash();
		// A hidden card can't run the coroutine, so it just keeps its colour.
		if (!gameObject.activeInHierarchy) {
			widget.color = myOriginalColor;
			return;
		}
		flashTask = StartCoroutine(flashCoroutine());
	}

	/// <summary>
	/// Each flash jumps to the flash colour and fades back to the original over flashDuration, in
	/// unscaled time so it also runs while the game is paused.
	/// </summary>
	IEnumerator flashCoroutine() {
		for (int i = 0; i < flashCount; i++) {
			float elapsed = 0f;
			while (elapsed < flashDuration) {
				widget.color = Color.Lerp(flashColor, myOriginalColor, elapsed / flashDuration);
				elapsed += Time.unscaledDeltaTime;
				yield return null;
			}
		}
		widget.color = myOriginalColor;
		flashTask = null;
	}

	void stopFlash() {
		if (flashTask != null) {
			StopCoroutine(flashTask);
			flashTask = null;
		}
	}

	/// <summary>
	/// Disabling stops the coroutine, so a flash cut short is set back to the original colour.
	/// </summary>
	void OnDisable() {
		if (flashTask != null) {
			flashTask = null;
			if (widget != null) {
				widget.color = myOriginalColor;
			}
		}
	}
}
