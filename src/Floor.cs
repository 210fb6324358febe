/*
 * Holds floor grid settings in edit mode: a quad, rows (50) and a fixed three columns.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Floor : MonoBehaviour {

	public Transform quad;
	public bool updateNow;
	public int rows = 50;
	private int columns = 3;
}
