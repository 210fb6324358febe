/// <summary>
/// Tutorial state shared with the runner's input: swipes are ignored while a tutorial holds time.
/// </summary>
public static class TutorialItem
{
	public static bool timePaused;
}
