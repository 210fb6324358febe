/*
 * Places one randomly chosen prefab from prefabTargets at a random, grid-aligned offset from the
 * incoming z, and returns the moved cursor for the next generator. The before-offset counts whole
 * cells, scaled by dimensions and shifted by positionAdjustOffset; it decides where the piece
 * goes. Its z, plus an unscaled random after-offset, moves the cursor on. Each placed piece is
 * handed to StarGenerator.createStarGenerator.
 */
using UnityEngine;

public class DefaultShapeGenerator : GeneratorObject {
	protected GameObject targetPrefab;

	public Vector3 minOffsetRangeBefore;
	public Vector3 maxOffsetRangeBefore;
	public Vector3 minOffsetRangeAfter;
	public Vector3 maxOffsetRangeAfter;

	public Vector3 positionAdjustOffset;
	public Vector3 dimensions = Vector3.one;

	public override Vector3 generate(Vector3 input, Transform parent) {

		Vector3 offset = getOffsetBefore();
		offset = applyPositionOffset (offset);
		// The piece is local to the parent. x and y come from the offset alone, because
		// getFinalPosition ignores input.x and input.y.
		Vector3 targetPosition = getFinalPosition(input, parent, offset);

		targetPrefab = prefabTargets[RandomValvorio.Range(0, prefabTargets.Length)];

		GameObject go = instantiateAndParent(parent, targetPosition);

		// Move input by length of obstace
		Vector3 output = input;
		// Only the z of the before-offset moves the cursor; it already includes
		// positionAdjustOffset.z.
		output.z += offset.z;
		
		// Add end offset
		output += getOffsetAfter();

		// Create star generator if needed. Note objects are created with getFinalPosition
		StarGenerator.createStarGenerator(go.transform, go);

		return output;
	}

	protected GameObject instantiateAndParent(Transform parent, Vector3 position) {
		// Created at the prefab's own transform, then parented, and its position is set as a local
		// position relative to the parent.
		GameObject go = Instantiate(targetPrefab) as GameObject;
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	protected Vector3 getOffsetBefore() {

		// Bounds are rounded before the +1. For example, min 0.4 and max 2.6 become Range(0, 3).
		// With dimensions.z 5 and a draw of 2, offset.z is 10.
		int xOff = RandomValvorio.Range(floatToInt(minOffsetRangeBefore.x), floatToInt(maxOffsetRangeBefore.x) + 1);
		int yOff = RandomValvorio.Range(floatToInt(minOffsetRangeBefore.y), floatToInt(maxOffsetRangeBefore.y) + 1);
		int zOff = RandomValvorio.Range(floatToInt(minOffsetRangeBefore.z), floatToInt(maxOffsetRangeBefore.z) + 1);

		Vector3 offset = Vector3.zero;

		offset.x += dimensions.x * xOff;
		offset.y += dimensions.y * yOff;
		offset.z += dimensions.z * zOff;
		
		return offset;
	}

	protected Vector3 getOffsetAfter() {
		int xOff = RandomValvorio.Range(floatToInt(minOffsetRangeAfter.x), floatToInt(maxOffsetRangeAfter.x) + 1);
		int yOff = RandomValvorio.Range(floatToInt(minOffsetRangeAfter.y), floatToInt(maxOffsetRangeAfter.y) + 1);
		int zOff = RandomValvorio.Range(floatToInt(minOffsetRangeAfter.z), floatToInt(maxOffsetRangeAfter.z) + 1);
		
		// Unlike getOffsetBefore, this offset is in raw units and is not scaled by dimensions.
		return new Vector3(xOff, yOff, zOff);
	}

	protected Vector3 getFinalPosition(Vector3 input, Transform parent, Vector3 offset) {
		
		// Local to the parent: instantiateAndParent assigns it as localPosition.
		return Vector3.forward * input.z + offset;
	}

	protected Vector3 applyPositionOffset(Vector3 offset) {
		offset = offset + positionAdjustOffset;
		return offset;
	}

	public int floatToInt(float f) {
		// Mathf.RoundToInt rounds halves to the even integer, so 2.5 becomes 2 and 3.5 becomes 4.
		return Mathf.RoundToInt (f);
	}
}
