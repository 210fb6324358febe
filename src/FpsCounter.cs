using UnityEngine;

/// <summary>
/// The frame-rate label of the in-game UI. TempIngameUi only names it as a field type and no
/// prefab carries one, so it has no body.
/// </summary>
public class FpsCounter : MonoBehaviour {
}
