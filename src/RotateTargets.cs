/*
 * Spins each target about its own position around the world forward axis, at angleSpeed degrees
 * per unscaled second, so it keeps turning while the game is paused.
 */
using UnityEngine;

public class RotateTargets : MonoBehaviour {

	[SerializeField] private Transform[] targets;

	private int maxIndex;
	private Transform iteratedTransform;
	private float angle;

	public float angleSpeed = 15.0f;

	void Awake() {
		maxIndex = targets.Length - 1;
	}

	void Update() {
		angle = angleSpeed * Time.unscaledDeltaTime;

		for (int index = maxIndex; index > -1; index--) {
			iteratedTransform = targets[index];
			iteratedTransform.RotateAround(iteratedTransform.position, Vector3.forward, angle);

			// The sign flips for each target, so neighbours turn in opposite directions; the last
			// index, processed first, turns in the positive direction.
			angle = -angle;
		}
	}

}
