using UnityEngine;

/// <summary>
/// Shows the hands that go with the current idle animation by moving the hand material's texture
/// to that animation's cell of the hand sheet. Reset puts the running hands (cell 0) back.
/// </summary>
public class HandMaterialEventListener : MonoBehaviour
{
	public Renderer handRenderer;
	// Texture offset per idle animation index; index 0 is the running hands.
	public Vector2[] handOffsets;

	public void Reset()
	{
		showHands(0);
	}

	public void showHands(int _idleAnimIndex)
	{
		if (handRenderer == null || handOffsets == null || _idleAnimIndex < 0 || _idleAnimIndex >= handOffsets.Length)
		{
			return;
		}
		Material hands = handRenderer.material;
		if (hands != null)
		{
			hands.mainTextureOffset = handOffsets[_idleAnimIndex];
		}
	}
}
