/// <summary>
/// The jump boost: while it is on, the runner may jump once more in the air; landing gives the
/// air jump back. Off until something turns it on.
/// </summary>
public static class BoostJump
{
	public static bool isActive;

	private static bool airJumpUsed;

	/// <summary>
	/// True uses up the air jump until resetJump.
	/// </summary>
	public static bool canAirJump()
	{
		if (!isActive || airJumpUsed)
		{
			return false;
		}
		airJumpUsed = true;
		return true;
	}

	/// <summary>
	/// Called by the runner every physics step it is on the ground.
	/// </summary>
	public static void resetJump()
	{
		airJumpUsed = false;
	}
}
