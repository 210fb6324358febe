/*
 * Keeps an obstacle idle until its PlayerProximityTrigger fires. It then slides the obstacle
 * distance units toward -z at speed units per second and destroys it on arrival.
 */
using UnityEngine;

public class IncomingObstacle : MonoBehaviour {

	[SerializeField]PlayerProximityTrigger trigger;
	[SerializeField]float distance;
	[SerializeField]float speed;

	Vector3 targetPosition;

	Transform cachedTransform;

	void Awake() {
		trigger.triggeredEvent += onTrigger;
		// Update stays off until the trigger fires, because cachedTransform and targetPosition are
		// not set before then.
		enabled = false;
	}

	void onTrigger() {
		cachedTransform = transform;
		// The target is fixed at trigger time from the current position.
		targetPosition = cachedTransform.position + Vector3.back * distance;
		if (trigger != null) {
			// Unsubscribing means a second trigger cannot restart the move.
			trigger.triggeredEvent -= onTrigger;
		}
		enabled = true;
	}

	void Update () {
		cachedTransform.position = Vector3.MoveTowards(cachedTransform.position, targetPosition, Time.deltaTime * speed);
		// Exact comparison works because MoveTowards returns the target itself once it is within
		// one step.
		if (cachedTransform.position == targetPosition) {
			Destroy(gameObject);
		}
	}

	void OnDestroy() {
		if (trigger != null) {
			trigger.triggeredEvent -= onTrigger;
		}
	}
}
