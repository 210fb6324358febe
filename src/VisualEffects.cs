using UnityEngine;

/// <summary>
/// Shared numbers for screen-driven effects.
/// </summary>
public static class VisualEffects
{
	/// <summary>
	/// World units per screen pixel in the NGUI root, which is two units high whatever the screen.
	/// </summary>
	public static float pixelsToWorld
	{
		get { return 2f / Screen.height; }
	}
}
