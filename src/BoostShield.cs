/// <summary>
/// The shield boost: while it is on, a crash bounces the runner back instead of killing it.
/// Nothing in the game turns it on, so no crash is shielded.
/// </summary>
public static class BoostShield
{
	public static bool protectedByShield()
	{
		return false;
	}
}
