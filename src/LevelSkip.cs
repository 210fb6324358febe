using System;
using UnityEngine;

/// <summary>
/// Paying to skip the current level from the pause screen. A skip unlocks the next level and
/// moves on to it. It is free when the next level is already open (or there is none); otherwise
/// it costs SKIP_COST coins.
/// </summary>
public static class LevelSkip
{
	/// <summary>
	/// The same skip price as LevelListItem3's SKIP_COST.
	/// </summary>
	private const int SKIP_COST = 1;
	private const string COIN_ICON = "UI-Icon-Coin";

	public static event Action skipConfirmedEvent;
	public static event Action<Currency> costUpdateEvent;

	public static Currency cost { get; private set; }

	static LevelSkip()
	{
		cost = new Currency(Currency.Type.Coins, SKIP_COST);
	}

	public static void calculateCost()
	{
		cost = new Currency(Currency.Type.Coins, findCoinCost());

		if (costUpdateEvent != null)
		{
			costUpdateEvent(cost);
		}
	}

	private static int findCoinCost()
	{
		Leveldefinition current = LevelPlayData.lastSelectedLevel;
		if (current == null)
		{
			return SKIP_COST;
		}

		Leveldefinition next = LevelData.findNextLevel(current);
		if (next == null || next.levelSerializeable.isUnlocked)
		{
			return 0;
		}
		return SKIP_COST;
	}

	/// <summary>
	/// The pause menu's skip button. Short of coins the out-of-coins offer opens; otherwise a cost
	/// dialog asks to confirm.
	/// </summary>
	public static void selectedFromUI()
	{
		calculateCost();
		int amount = cost.amount;

		if (amount > StarWallet.currentAvailable)
		{
			StarWallet.showOutOfCoins();
			return;
		}

		string costText = "Free";
		if (amount > 0)
		{
			costText = "-" + amount;
		}

		ValvorioCostDialog dialog = new ValvorioCostDialog();
		dialog.positiveEvent += onSkipAccepted;
		dialog.show("SKIP LEVEL", "Skip this level and unlock the next one?", COIN_ICON, costText,
			UIColors.onSurface, UIColors.onSurface);
	}

	/// <summary>
	/// The wallet is checked again, since it may have changed while the dialog was open.
	/// </summary>
	private static void onSkipAccepted()
	{
		int amount = cost.amount;
		if (amount > StarWallet.currentAvailable)
		{
			StarWallet.showOutOfCoins();
			return;
		}

		if (amount > 0)
		{
			StarWallet.currentAvailable -= amount;
		}

		Leveldefinition next = LevelData.findNextLevel(LevelPlayData.lastSelectedLevel);
		if (next != null && next.levelSerializeable.isUnlocked == false)
		{
			next.levelSerializeable.isUnlocked = true;
			next.levelSerializeable.saveData();
		}

		if (skipConfirmedEvent != null)
		{
			skipConfirmedEvent();
		}
	}
}
