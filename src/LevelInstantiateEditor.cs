/*
 * Holds data only: a prefab, targets, a parent, an edit toggle, a placement Style and a
 * rotation-copy flag.
 */
using UnityEngine;

public class LevelInstantiateEditor : MonoBehaviour {
	
	public GameObject currentPrefab;
	public GameObject[] targets;
	public bool edit;
	public Transform parent;

	public LevelInstantiateEditor.Style current;

	public bool copyTargetRotation=false;

	public enum Style{
		placeOnTop=0,
		duplicate=1
	}
	
}
