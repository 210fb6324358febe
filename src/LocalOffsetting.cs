/*
 * Stores a per-axis direction multiplier and an absolute offset; it has no behaviour.
 */
using UnityEngine;

public class LocalOffsetting : MonoBehaviour {
	public Vector3 directionMultiplier;
	public Vector3 absoluteOffset;
}
