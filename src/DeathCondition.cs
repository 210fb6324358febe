using System;

/// <summary>
/// Hub for the runner's death: a crash into an obstacle or a fall off the track.
/// </summary>
public static class DeathCondition
{
	public enum DeathStyle
	{
		collide,
		drop
	}

	public static event Action<DeathStyle> deathConditionTriggered;

	/// <summary>
	/// A run dies only once. Deaths while no run is going (a second death, a fall after the goal,
	/// a track still loading) are ignored, so energy is spent once per death. Without a Game (the
	/// level editor scene) every death counts.
	/// </summary>
	public static void triggerDeathCondition(DeathStyle _style)
	{
		if (Game.initialized && !Game.running)
		{
			return;
		}

		if (deathConditionTriggered != null)
		{
			deathConditionTriggered(_style);
		}
	}
}
