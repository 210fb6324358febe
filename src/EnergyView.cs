using System;

/// <summary>
/// Out-of-energy note with the time to the next energy point. In the menu it only informs; in a
/// level its button leads back to the menu.
/// </summary>
public static class EnergyView
{
	private const string TITLE = "OUT OF ENERGY";
	private const string BUTTON_OK = "UI-Icon-Check";
	private const string BUTTON_MENU = "UI-Icon-Menu";

	public static event Action menuChosenEvent;

	private static bool isShown;

	/// <summary>
	/// Called once by Game. Removing before adding keeps one subscription.
	/// </summary>
	public static void initialize()
	{
		Energy.outOfEnergy -= show;
		Energy.outOfEnergy += show;
	}

	/// <summary>
	/// Repeated out-of-energy signals while the note is open are ignored.
	/// </summary>
	private static void show()
	{
		if (isShown)
		{
			return;
		}
		isShown = true;

		string message = "Next energy in " + Energy.getCurrentTimeLeft();

		ValvorioDialogNote note;
		if (GameState.main == GameState.MainState.Menu)
		{
			note = new ValvorioDialogNote(BUTTON_OK);
			note.dismissedEvent += onDismissed;
		}
		else
		{
			note = new ValvorioDialogNote(BUTTON_MENU);
			note.dismissedEvent += onMenuChosen;
		}
		note.show(TITLE, message);
	}

	private static void onDismissed()
	{
		isShown = false;
	}

	private static void onMenuChosen()
	{
		isShown = false;

		if (menuChosenEvent != null)
		{
			menuChosenEvent();
		}
	}
}
