/*
 * Tests the store rules by driving the Energy component directly and by running scripted sessions
 * through StoreJobTests.play. The constructor runs before each test and gives it a fresh
 * persistent data path and cleared PlayerPrefs, so saved energy, clock ticks and purchase flags
 * don't reach the next test. The energy tests seed "E" and "Time" before creating the component.
 * The script tests split the printed output at each echoed command and check the dialogs and saved
 * prefs that follow it.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// The rules the store jobs rest on: energy coming back with the clock, and what a granted purchase
/// or a registered offer gives.
[Collection("in-process")]
public class StoreRuleTests {
	public StoreRuleTests() {
		Application.persistentDataPath = Session.newDataPath();
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Stores the energy count and the last tick time, set the given minutes in the past, before
	/// adding the component, so the values are already saved when it starts.
	/// </summary>
	private static Energy launchEnergy(int _energy, double _minutesAgo) {
		PlayerPrefs.SetInt("E", _energy);
		PlayerPrefs.SetString("Time", DateTime.Now.AddMinutes(-_minutesAgo).Ticks.ToString());
		return new GameObject("Energy").AddComponent<Energy>();
	}

	[Fact]
	public void energyComingBackStopsAtFive() {
		Energy energy = launchEnergy(4, 45);
		try {
			// Four energy after 45 minutes refills to the cap of five, so no countdown text
			// remains.
			Assert.Equal("", Energy.getCurrentTimeLeft());
			Assert.Equal(5, Energy.energyLeft);
			Assert.Equal(5, PlayerPrefs.GetInt("E"));
		} finally {
			Object.DestroyImmediate(energy.gameObject);
		}
	}

	[Fact]
	public void spendingFromFullStartsTheClockAtTheSpendNotAtAnOldCount() {
		Energy energy = launchEnergy(5, 120);
		try {
			Assert.True(Energy.useEnergy());

			Assert.Equal(4, Energy.energyLeft);
			// Spending from full starts a new ten-minute countdown from now instead of one based
			// on the time saved two hours earlier.
			Assert.Equal("9:59", Energy.getCurrentTimeLeft());
			Assert.True(DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("Time")) < TimeSpan.TicksPerMinute);
		} finally {
			Object.DestroyImmediate(energy.gameObject);
		}
	}

	[Theory]
	[InlineData("tap 275", "coinpack.2", "Title \"COIN PACK\"", "Description \"275 coins received!\"", "Stars = 275")]
	[InlineData("tap RestorePurchasesCard", "valvorio.discorun.unlock", "Title \"UNLOCKED!\"", "Description \"Unlimited play, no energy limits!\"", "GameVersion = 1")]
	public void aGrantedPurchaseOrRestoreCompletesItsProductOnce(string _press, string _id, string _title, string _text, string _saved) {
		string output = StoreJobTests.play("wait 2\ntap StoreTab\nwait 1\n#call grant " + _id + "\n" + _press + "\nwait 1\nshow\nprefs\ntap OkButton\n"
			+ _press + "\nwait 1\nshow\nquit\n");

		// Index 1 holds the output after the first press and index 2 the output after the repeat,
		// which must open no dialog.
		string[] presses = output.Split("> " + _press);
		Assert.Contains(_title, presses[1]);
		Assert.Contains(_text, presses[1]);
		Assert.Contains(_saved, presses[1]);
		Assert.DoesNotContain("DialogRoot", presses[2]);
		Assert.DoesNotContain("exception:", output);
	}

	[Theory]
	[InlineData("megaparty", "Title \"CONGRATULATIONS!\"\nMainMenu/UIRoot/DialogRoot/ValvorioOneButtonDialogUI/TweenRoot/Description \"FREE MEGA PARTY UNLOCKED\"", "GameVersion = 1", "Stars")]
	[InlineData("coins 20 Gift! Enjoy", "Title \"GIFT!\"\nMainMenu/UIRoot/DialogRoot/ValvorioOneButtonDialogUI/TweenRoot/Description \"Enjoy\"", "Stars = 20", "GameVersion")]
	public void aRedeemedOfferGivesMegaPartyWithItsNoteOrShowsItsOwnMessage(string _offer, string _dialog, string _saved, string _absent) {
		string output = StoreJobTests.play("wait 2\ntap StoreTab\nwait 1\n#call offer CODE " + _offer + "\ntap RedeemCodeCard\nwait 1\ntype CODE\n"
			+ "tap PositiveButton\nwait 1\nshow\nprefs\nquit\n");

		// _absent names a pref that this offer must not write.
		string after = output.Split("> tap PositiveButton")[1];
		Assert.Contains(_dialog, after);
		Assert.Contains(_saved, after);
		Assert.DoesNotContain(_absent, after);
		Assert.DoesNotContain("exception:", output);
	}
}
