using System;
using UnityEngine;

/// <summary>
/// The menu's energy display: the points left and the time to the next one, brought up to the
/// clock once a second. When a play is refused for want of energy it shows a note with that time;
/// in a level the note's button leads back to the menu.
/// </summary>
public class EnergyView : MonoBehaviour
{
	private const string TITLE = "OUT OF ENERGY";
	private const string BUTTON_OK = "UI-Icon-Check";
	private const string BUTTON_MENU = "UI-Icon-Menu";
	private const float UPDATE_INTERVAL = 1f;

	public static event Action menuChosenEvent;

	[SerializeField] private UILabel countLabel;
	[SerializeField] private UILabel timeLabel;

	private static bool isShown;
	private float nextUpdateTime;

	private void Awake()
	{
		// Removing before adding keeps one subscription.
		Energy.outOfEnergy -= show;
		Energy.outOfEnergy += show;
	}

	private void OnDestroy()
	{
		Energy.outOfEnergy -= show;
	}

	private void Update()
	{
		if (Time.unscaledTime < nextUpdateTime)
		{
			return;
		}
		nextUpdateTime = Time.unscaledTime + UPDATE_INTERVAL;

		Energy.updateEnergyStatus();
		countLabel.text = Energy.energyLeft.ToString();
		timeLabel.text = Energy.getCurrentTimeLeft();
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
