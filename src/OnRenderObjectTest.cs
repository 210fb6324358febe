/*
 * Keeps a shared swap material, loaded by Initialize, that swapToLowerMaterial puts on this
 * renderer. zPosition adds an offset to the object's z.
 */
using UnityEngine;

public class OnRenderObjectTest : MonoBehaviour
{
	static Material swap;
	
	public float zOffset;
	
	public static void Initialize()
	{
		swap = Resources.Load("Colorables/defaultSwapMaterial")as Material;
	}

	public float zPosition()
	{
		return transform.position.z + zOffset;
	}
	
	public void swapToLowerMaterial()
	{
		renderer.sharedMaterial = swap;
	}
}
