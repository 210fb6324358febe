/*
 * An asset holding one shape's points, used as local target positions.
 */
using UnityEngine;

public class PointShape : ScriptableObject
{
	public Vector3[] localPoints;
}
