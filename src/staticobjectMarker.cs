using UnityEngine;

/// <summary>
/// Marks a track object that never moves, so LevelParent can batch it statically.
/// </summary>
public class staticobjectMarker : MonoBehaviour
{
}
