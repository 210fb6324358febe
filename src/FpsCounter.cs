using UnityEngine;

/// <summary>
/// Shows the frame rate, averaged over half a second of unscaled time, on a label.
/// </summary>
public class FpsCounter : MonoBehaviour {

	const float UPDATE_INTERVAL = 0.5f;

	[SerializeField] UILabel label;

	float elapsed;
	int frames;

	void Update() {
		elapsed += Time.unscaledDeltaTime;
		frames++;
		if (elapsed >= UPDATE_INTERVAL) {
			if (label != null) {
				label.text = Mathf.RoundToInt(frames / elapsed) + " FPS";
			}
			elapsed = 0f;
			frames = 0;
		}
	}
}
