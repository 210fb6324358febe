using System.Collections;
using UnityEngine;

/// <summary>
/// In-run "one energy lost" effect beside the energy count: each time energy is used, the icon
/// rises from its resting place and fades out.
/// </summary>
public class RemoveEnergyEffect : MonoBehaviour {

	[SerializeField] UIWidget widget;
	[SerializeField] float riseDistance = 60f;
	[SerializeField] float duration = 0.8f;

	Vector3 restPosition;
	bool hasRestPosition;
	Coroutine effectTask;

	/// <summary>
	/// Called by EnergyCountUpdate, in the free version only, so the effect never plays when
	/// energy is unlimited.
	/// </summary>
	public void setEvents() {
		if (widget == null) {
			widget = GetComponent<UIWidget>();
		}
		if (!hasRestPosition) {
			restPosition = transform.localPosition;
			hasRestPosition = true;
		}
		Energy.energyUsed -= play;
		Energy.energyUsed += play;

		setHidden();
	}

	void OnDestroy() {
		Energy.energyUsed -= play;
	}

	void play() {
		// The count display is shown before this runs; while it is hidden nothing plays.
		if (!gameObject.activeInHierarchy) {
			return;
		}
		if (effectTask != null) {
			StopCoroutine(effectTask);
		}
		effectTask = StartCoroutine(rise());
	}

	IEnumerator rise() {
		float elapsed = 0f;
		while (elapsed < duration) {
			float t = elapsed / duration;
			transform.localPosition = restPosition + Vector3.up * (riseDistance * t);
			if (widget != null) {
				widget.alpha = 1f - t;
			}
			elapsed += Time.unscaledDeltaTime;
			yield return null;
		}
		setHidden();
		effectTask = null;
	}

	void setHidden() {
		transform.localPosition = restPosition;
		if (widget != null) {
			widget.alpha = 0f;
		}
	}

	/// <summary>
	/// The display is hidden again after a second, cutting the effect short; it starts from rest
	/// next time.
	/// </summary>
	void OnDisable() {
		if (effectTask != null) {
			effectTask = null;
			setHidden();
		}
	}
}
