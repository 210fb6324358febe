/*
 * Holds a serialized array of points as a ScriptableObject asset.
 */
using UnityEngine;

public class TrailPoints : ScriptableObject {

    public Vector3[] points;
}
