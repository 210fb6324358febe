using System;

/// <summary>
/// The checkpoint boost: while it is active a retry starts from the last checkpoint and keeps the
/// coins collected up to it. Nothing in the game grants the boost, so it stays inactive.
/// </summary>
public static class BoostCheckPoint
{
	public static event Action spawnPositionChanged;

	public static bool isActive;

	/// <summary>
	/// Moves the spawn marker (and the runner, while one exists) back to the last checkpoint.
	/// </summary>
	public static void restoreToCheckpoint()
	{
		RunnerSetupObject.setToCheck();

		if (spawnPositionChanged != null)
		{
			spawnPositionChanged();
		}
	}
}
