/*
 * Holds an integer sort position on the object for other code to read.
 */
using UnityEngine;

public class PreferredSortingPosition : MonoBehaviour {
	public int valueInt;
}
