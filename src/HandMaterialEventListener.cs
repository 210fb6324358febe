using UnityEngine;

/// <summary>
/// Shows the hands that go with the current idle animation. No prefab here carries one or binds
/// the animators' field for it, so the calls they make do nothing.
/// </summary>
public class HandMaterialEventListener : MonoBehaviour
{
	public void Reset()
	{
	}

	public void showHands(int _idleAnimIndex)
	{
	}
}
