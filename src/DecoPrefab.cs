/*
 * Places copies of left and right side prefabs along a stretch of level in z, at x positions
 * mirrored about zero. createLength picks a piece count from the available length through
 * RandomValvorio.Range, spreads the leftover length as equal gaps, and calls createLeft and
 * createRight at each z. loadAllPrefabs gathers every DecoPrefab under Resources, and
 * PrefabReferences holds two serialized prefab slots.
 */
using UnityEngine;

// attach to any part that should be deco

public class DecoPrefab : MonoBehaviour {
	public float length;
	public float absoluteXOffset;
	public GameObject leftSidePrefab;
	public GameObject rightSidePrefab;

	void Reset() {
		leftSidePrefab = this.gameObject; // Default the prefab to being the current object that the deco script is on
		rightSidePrefab = this.gameObject;
		// Default the absoluteXOffset to the absolute value of the current transform's position.x (otherwise we get negative values)
		absoluteXOffset = Mathf.Abs(this.transform.position.x);
	}

	public static DecoPrefab[] loadAllPrefabs()
	{
		return Resources.LoadAll<DecoPrefab>(string.Empty);
	}

	// methods

	public GameObject getLeftPrefab() {
		if (leftSidePrefab != null) {
			return this.leftSidePrefab;
		} else {
			return this.gameObject;
		}
	}

	public GameObject getRightPrefab() {
		if (rightSidePrefab != null) {
			return this.rightSidePrefab;
		} else {
			return this.gameObject;
		}
	}

	public void createLength(Transform _parent, float _levelParentX, float _startOffsetZ, float _length, bool _doLeft, bool _doRight, bool _preMargin, bool _endMargin) {
RandomValvorio.DebugRangeSetting debugMode = RandomValvorio.DebugRangeSetting.Random;
		int optionalEdgeMarginsCount = 0;
		if(_preMargin) { ++optionalEdgeMarginsCount; }
		if (_endMargin) { ++optionalEdgeMarginsCount; }
		// Short pieces are thinned to a tenth: _length 100 with length 4 gives 25, then floor(2.5)
		// = 2.
		int maxNumberOfPrefabs = Mathf.FloorToInt(_length / this.length);
		if (this.length < 10f) {
			maxNumberOfPrefabs = Mathf.FloorToInt(0.1f * maxNumberOfPrefabs);
		}

		// The lower bound never drops below 1, so with max 2 it is max(1, floor(0.94)) = 1.
		int halfedNumberOfPrefabs = Mathf.Max(1,Mathf.FloorToInt(maxNumberOfPrefabs * 0.47f));

		// determine how many prefabs

		int numberOfPrefabs = RandomValvorio.Range(halfedNumberOfPrefabs,maxNumberOfPrefabs + 1,debugMode);
		float remainingLengthWithPrefabs = _length - (numberOfPrefabs * this.length);
		// Gaps sit between pieces, plus one before and one after when margins are asked for.
		int tilesWithPrefabs = numberOfPrefabs - 1 + optionalEdgeMarginsCount;
		float remainingLengthPerTile = 0f;
		if (tilesWithPrefabs > 0) {
			// With _length 100, two pieces of 4 and both margins, 92 units over 3 gaps gives about
			// 30.67 each.
			remainingLengthPerTile = remainingLengthWithPrefabs / (tilesWithPrefabs);
		}

		// determine distance
		float distanceZ = _startOffsetZ;
		if(_preMargin) {
			distanceZ += remainingLengthPerTile;
		}
// Each step moves z past the piece's own length and then one gap.
for(int index = 0; index < numberOfPrefabs; ++index) {
			if (_doLeft) {
				createLeft(_parent,distanceZ,_levelParentX);
			}
			if (_doRight) {
				createRight(_parent,distanceZ,_levelParentX);
			}
			distanceZ = distanceZ + length;
			distanceZ += remainingLengthPerTile;
		}
	}

	public void createLeft(Transform _parent, float _distanceZ, float _levelParentX) { // Creates a block on the left side of the level
		GameObject instantiateThis = this.leftSidePrefab;
		// With offset 5 and _levelParentX 2, left lands at -3 and right at 3.
		float leftPositionX = -absoluteXOffset + _levelParentX;
		// Height comes from the prefab's own stored position.
		Vector3 prefabPosition = new Vector3(leftPositionX, instantiateThis.transform.position.y, _distanceZ);
		GameObject prefab = (GameObject)Instantiate(instantiateThis, prefabPosition, Quaternion.identity);
		// Setting parent this way keeps the world position just given.
		prefab.transform.parent = _parent;
	}

	public void createRight(Transform _parent, float _distanceZ, float _levelParentX) { // Creates a block on the right side of the level
		GameObject instantiateThis = this.rightSidePrefab;
		float rightPositionX = absoluteXOffset - _levelParentX;
		Vector3 prefabPosition = new Vector3(rightPositionX, instantiateThis.transform.position.y, _distanceZ);
		GameObject prefab = (GameObject)Instantiate(instantiateThis, prefabPosition, Quaternion.identity);
		prefab.transform.parent = _parent;

	}

	public bool isSymmetrical() {
		// Also true when both sides are null.
		return this.leftSidePrefab == this.rightSidePrefab;
	}
}

[System.Serializable]
public class PrefabReferences {

	public GameObject cubePrefab;
	public GameObject coinPrefab;

}
