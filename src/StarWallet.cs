/*
 * Holds the player's star count as static state, stored in PlayerPrefs under "Stars", and offers
 * out-of-coins dialogs.
 */
using UnityEngine;
using System;

public static class StarWallet
{
	private const string DATA_KEY = "Stars";

	public static int raw_currentAvailable = 0;
	public static int currentAvailable{
		get
		{
			return raw_currentAvailable;
		}
		// Saving and amountChangedEvent happen only on a real change, so load with an equal value
		// does neither.
		set
		{
			if( raw_currentAvailable != value)
			{
				raw_currentAvailable = value;

				save();
				if( amountChangedEvent != null)
				{
					amountChangedEvent();
				}
			}
		}
	}

    public static event Action amountChangedEvent;
    public static event Action requestShop;

	public static void save()
	{
		PlayerPrefs.SetInt( DATA_KEY, raw_currentAvailable);
	}

	public static void load()
	{
		currentAvailable = PlayerPrefs.GetInt( DATA_KEY, 0);
	}

	/// <summary>
	/// In the menu, confirming opens the full store view; elsewhere it raises requestShop.
	/// </summary>
	public static void showOutOfCoins()
	{
		if( GameState.main == GameState.MainState.Menu)
		{
			ValvorioDialog dialog = new ValvorioDialog("UI-Icon-Check", "Cancel");
			dialog.positiveEvent += goToFullStoreViewInMenu;
			dialog.show( "OUT OF COINS", "Would you like to open the shop?");
		}
		else
		{
			ValvorioDialog dialog = new ValvorioDialog("UI-Icon-Check", "Cancel");
			dialog.show( "OUT OF COINS", "Open earn and buy coins screen?");
			// Adds the handlers subscribed to requestShop at this moment; handlers added later are
			// not called by this dialog.
			dialog.positiveEvent += requestShop;
		}
    }

    private static void goToFullStoreViewInMenu()
    {
        StoreView.forceEnterStoreViewInMenu();
    }
}
