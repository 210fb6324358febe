/*
 * Places a randomly chosen prefab using the base class offsets and rotates it by a random whole
 * multiple of amount. It can nudge the result by a per-multiple correction, registers stars, and
 * returns the next input position.
 */
using UnityEngine;

public class RotateObjectPivot : DefaultShapeGenerator
{
	public int rotateRandomMin;
	public int rotateRandomMax;

	public UnityEngine.Vector3 amount = new Vector3 (0, 0, 90);

	public Vector3[] positionFixByRandomIndex;

	public override Vector3 generate (Vector3 input, Transform parent)
	{
		
		Vector3 offsetBefore = getOffsetBefore ();
		offsetBefore = applyPositionOffset (offsetBefore);
		Vector3 finalPosition = getFinalPosition (input, parent, offsetBefore);
		// select prefab targeted
		targetPrefab = prefabTargets[RandomValvorio.Range(0, prefabTargets.Length)];
		// GameObject create
		GameObject obstacle = instantiateAndParent (parent, finalPosition);

		// Rotation
		int rotateFactor = RandomValvorio.Range (rotateRandomMin, rotateRandomMax);
		// With amount (0,0,90) and factor 2, 180 degrees is added about local Z.
		Vector3 amountDestination = rotateFactor *amount;
		obstacle.transform.localEulerAngles += amountDestination;
		// Position Fix
		fixPosition(rotateFactor, obstacle.transform);
		
		// Position offset After
		Vector3 pos = input;
		// Only the Z of the before-offset carries into the returned position, plus the full
		// after-offset.
		pos.z += offsetBefore.z;
		pos += getOffsetAfter ();
		StarGenerator.createStarGenerator (obstacle.transform, obstacle);
		return pos;
	}

	private void fixPosition (int index, Transform t)
	{
		// A correction applies only when the array has an entry at that factor and is added in
		// world space.
		if (positionFixByRandomIndex != null && positionFixByRandomIndex.Length > index) {
			t.transform.position += positionFixByRandomIndex [index];
		}
	}
}
