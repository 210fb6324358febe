/*
 * Spins each target about its own position around its own up axis, at angleSpeed degrees per
 * unscaled second, so time scale does not affect it.
 */
using UnityEngine;

public class RotateTargets2 : MonoBehaviour {

	[SerializeField] private Transform[] targets;

	private int maxIndex;
	private Transform iteratedTransform;
	private float angle;

	[SerializeField] private Vector3 axis = Vector3.up;

	public float angleSpeed = 15.0f;

	void Awake() {
		maxIndex = targets.Length - 1;
	}

	void Update() {
		angle = angleSpeed * Time.unscaledDeltaTime;

		for (int index = maxIndex; index > -1; index--) {
			iteratedTransform = targets[index];
			// axis is overwritten with each target's up vector every frame, so the serialized
			// value never drives the rotation.
			axis = iteratedTransform.up;
			iteratedTransform.RotateAround(iteratedTransform.position, axis, angle);
		}
	}

}
