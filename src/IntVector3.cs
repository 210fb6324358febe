/*
 * A serializable integer X, Y, Z triple, used for per-axis random bounds.
 */
using UnityEngine;

[System.Serializable]
public struct IntVector3 {

	public int x;
	public int y;
	public int z;

	public IntVector3(int _x, int _y, int _z){
		x = _x;
		y = _y;
		z = _z;
	}
}
