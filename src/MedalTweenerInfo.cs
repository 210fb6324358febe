using UnityEngine;

/// <summary>
/// Text colours of a medal row: before its medal is revealed, neutral, failed this run, and
/// failed for good (the first attempt is used up).
/// </summary>
public static class MedalTweenerInfo {

	public static readonly Color challengeNotShownColor = new Color(1f, 1f, 1f, 0.3f);
	public static readonly Color challengeNeutralTextColor = Color.white;
	public static readonly Color challengeFailedTextColor = ColorExtensions.HexToColor("E52D2B");
	public static readonly Color challengeFailedTextColor2 = ColorExtensions.HexToColor("808080");
}
