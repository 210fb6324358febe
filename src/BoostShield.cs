/// <summary>
/// The shield boost: while it is on, a crash bounces the runner back instead of killing it. Off
/// until something turns it on.
/// </summary>
public static class BoostShield
{
	public static bool isActive;

	public static bool protectedByShield()
	{
		return isActive;
	}
}
