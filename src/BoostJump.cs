/// <summary>
/// The jump boost: while it is on, the runner may jump once more in the air; landing gives the
/// air jump back. Nothing in the game turns it on, so there is no air jump.
/// </summary>
public static class BoostJump
{
	public static bool canAirJump()
	{
		return false;
	}

	/// <summary>
	/// Called by the runner every physics step it is on the ground.
	/// </summary>
	public static void resetJump()
	{
	}
}
