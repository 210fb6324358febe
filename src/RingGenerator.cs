/*
 * Places one randomly chosen ring prefab at input Z plus offsetBefore, at height 0.5, turned about
 * Z by a random multiple of angleValue. It registers the ring's star generators and returns the
 * input advanced by a random after-offset.
 */
using UnityEngine;

public class RingGenerator : GeneratorObject
{

	public float angleValue;
	public int minMultiplier;
	public int maxMultiplier;

	public float offsetBefore = 0;
	public float miOffsetAfter;
	public float maxOffsetAfter;

	public override Vector3 generate (Vector3 input, Transform parent)
	{
		Vector3 pos = input;
		pos.z += offsetBefore;
		pos.y = 0.5f;

		GameObject chosen = prefabTargets[RandomValvorio.Range(0, prefabTargets.Length)];
		GameObject r = (GameObject)Instantiate (chosen);
		r.transform.position = pos;
		r.transform.parent = parent;

		Vector3 angle = r.transform.localEulerAngles;
		// With angleValue 45 and a drawn multiplier of 2, the ring gains 90 degrees about Z.
		angle.z += (RandomValvorio.Range (minMultiplier, maxMultiplier) * angleValue);
		r.transform.localEulerAngles = angle;
		StarGenerator.createStarGenerator (r.transform, r.gameObject);

		pos.z += RandomValvorio.Range (miOffsetAfter, maxOffsetAfter);

		return pos;
	}
}
