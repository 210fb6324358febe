using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// The store's jobs played through the host. A "#call name argument" line runs one of the
/// hooks below inside the session's own copy of the game (the test's own call to a stand-in's test
/// setter, or a look at the scene), writing its answer into the output.
public class StoreJobTests {
	private const string STORE = "wait 2\ntap StoreTab\nwait 1\n";
	private const string DIALOG = "MainMenu/UIRoot/DialogRoot/";

	/// Session.play with the "#call" hooks of this class.
	public static string play(string _commands, string _dataPath = null) {
		return Session.play(_commands, _dataPath, "StoreJobTests");
	}

	/// A save folder whose energy was last counted _minutesAgo minutes ago with _energy points left.
	public static string saveWithEnergy(int _energy, double _minutesAgo) {
		string save = Session.newDataPath();
		Directory.CreateDirectory(save);
		long ticks = DateTime.Now.AddMinutes(-_minutesAgo).Ticks;
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), "i\tE\t" + _energy + "\ns\tTime\t" + ticks.ToString(CultureInfo.InvariantCulture) + "\n");
		return save;
	}

	// Hooks (run inside the session's copy of the game).

	private static string grant(string _productId) {
		Unibiller.StandInGrantNextPurchase(_productId);
		return "granted " + _productId;
	}

	/// Registers _code for an offer: "coins N", "coins N title message" or "megaparty".
	private static string offer(string _codeAndOffer) {
		string[] words = _codeAndOffer.Split(' ');
		Batch.Offer offer = new Batch.Offer(words[0]);
		if (words[1] == "megaparty") {
			offer.Features.Add(new Batch.Feature("MEGA_PARTY", "", "", 0));
		} else {
			offer.Resources.Add(new Batch.Resource("COIN", "", int.Parse(words[2])));
		}
		if (words.Length > 3) {
			offer.AdditionalParameters["dialogtitle"] = words[3];
			offer.AdditionalParameters["dialogmessage"] = words[4];
		}
		Batch.UnlockModule.StandInRegisterOffer(words[0], offer);
		return "offer " + _codeAndOffer;
	}

	/// An ad the ad card did not ask for (the menu's own ad call).
	private static string otherAd(string _unused) {
		UnityEngine.Object.FindObjectOfType<MainMenu>().testAd();
		return "other ad";
	}

	/// The store cards from top to bottom as the grid laid them out (coin packs by their amount).
	private static string grid(string _unused) {
		List<Transform> cards = new List<Transform>();
		foreach (Transform t in GameObject.Find("UIRoot/Store/Scroll/Grid").transform) {
			cards.Add(t);
		}
		cards.Sort((Transform _a, Transform _b) => _b.localPosition.y.CompareTo(_a.localPosition.y));
		return "grid: " + string.Join(", ", cards.ConvertAll((Transform _t) => _t.Find("Value") != null ? _t.Find("Value").GetComponent<UILabel>().text : _t.name));
	}

	// Job tests.

	[Fact]
	public void theStoreTabListsTheCoinPacksSortedWithPricesAndTheFullVersionCard() {
		string output = play(STORE + "show\n#call grid\nquit\n");

		Assert.Contains("Grid/CoinPackCard/Value \"125\"\nMainMenu/UIRoot/Store/Scroll/Grid/CoinPackCard/Price \"USD 0.99\"", output);
		Assert.Contains("Grid/CoinPackCard/Value \"275\"\nMainMenu/UIRoot/Store/Scroll/Grid/CoinPackCard/Price \"USD 1.99\"", output);
		Assert.Contains("Grid/CoinPackCard/Value \"3200\"\nMainMenu/UIRoot/Store/Scroll/Grid/CoinPackCard/Price \"USD 19.99\"", output);
		Assert.Contains("Grid/UnlockFeatureCard/Price \"USD 2.99\"", output);
		Assert.Contains("grid: UnlockFeatureCard, CoinsForAdsCard, 125, 275, 3200, RedeemCodeCard, RestorePurchasesCard", output);
		Assert.DoesNotContain("STORE NOT READY", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void pressingACoinPackStartsAPurchaseTheUnpaidBillingDeclines() {
		string output = play(STORE + "tap 125\nwait 1\ntap 3200\nwait 1\nshow\nprefs\nquit\n", CostumeJobTests.saveWith("i\tStars\t10"));

		// The wallet, its save and the packs on offer stay as they were, with no note.
		string after = output.Split("> tap 3200")[1];
		Assert.Contains("CounterView/Coins/Count \"10\"", after);
		Assert.Contains("Stars = 10\n", after);
		Assert.Contains("Grid/CoinPackCard/Value \"125\"", after);
		Assert.Contains("Grid/CoinPackCard/Value \"3200\"", after);
		Assert.DoesNotContain(DIALOG, after);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void theFullVersionIsBoughtOnlyThroughAGrantedPurchaseAndThenPlayNeedsNoEnergy() {
		string levelInfo = "tap LevelsTab\nwait 1\ntap 1. INTRO\nwait 1\ntap 1-1   Roll On\nwait 1\n";
		string save = saveWithEnergy(0, 1);
		string output = play(STORE + "tap UnlockFeatureCard\nwait 1\ntap RestorePurchasesCard\nwait 1\nshow\nprefs\n"
			+ "#call grant valvorio.discorun.unlock\ntap UnlockFeatureCard\nwait 1\nshow\nprefs\ntap OkButton\n"
			+ levelInfo + "tap PlayButton\nwait 2\nswipe up\nwait 1\nshow\nquit\n", save);
		string next = play(STORE + "#call grid\nquit\n", save);

		string[] steps = output.Split("\ngranted ");
		Assert.DoesNotContain("GameVersion", steps[0]);
		Assert.DoesNotContain(DIALOG, steps[0]);
		Assert.Contains("ValvorioOneButtonDialogUI/TweenRoot/Title \"UNLOCKED!\"", steps[1]);
		Assert.Contains("Description \"Unlimited play, no energy limits!\"", steps[1]);
		Assert.Contains("GameVersion = 1", steps[1]);
		Assert.Contains("Grid/UnlockFeatureCard", steps[0]);
		Assert.DoesNotContain("Grid/UnlockFeatureCard", steps[1]);
		Assert.DoesNotContain("OUT OF ENERGY", steps[1]);
		Assert.Contains("IngameUi/Attempt \"Roll On\"", steps[1].Split("> tap PlayButton")[1]);
		Assert.Contains("grid: CoinsForAdsCard, 125, 275, 3200, RedeemCodeCard, RestorePurchasesCard", next);
		Assert.DoesNotContain("exception:", output + next);
	}

	[Fact]
	public void aSpendWithoutCoinsOffersTheStoreTabInTheMenuAndTheFloatingStoreInARun() {
		string output = play("wait 2\ntap CostumeTab\nwait 1\ntap Box1\nwait 1\nshow\ntap PositiveButton\nwait 1\nshow\nquit\n");
		string run = play("wait 2\ntap IntroPlayButton\nwait 2\nswipe up\ntap PauseButton\ntap SkipButton\nwait 1\nshow\n"
			+ "tap PositiveButton\nwait 1\nshow\ntap CloseStoreButton\nwait 1\nshow\nquit\n");

		string[] steps = output.Split("> tap PositiveButton");
		Assert.Contains("ValvorioTwoButtonDialogUI/TweenRoot/Title \"OUT OF COINS\"", steps[0]);
		Assert.Contains("Description \"Would you like to open the shop?\"", steps[0]);
		Assert.DoesNotContain("Store/Scroll", steps[0]);
		Assert.Contains("MainMenu/UIRoot/Store/Scroll/Grid/CoinPackCard/Value \"125\"", steps[1]);
		Assert.DoesNotContain("OUT OF COINS", steps[1]);
		string[] runSteps = run.Split(new[] { "> tap PositiveButton", "> tap CloseStoreButton" }, StringSplitOptions.None);
		Assert.Contains("ValvorioTwoButtonDialogUI/TweenRoot/Title \"OUT OF COINS\"", runSteps[0]);
		Assert.Contains("Description \"Open earn and buy coins screen?\"", runSteps[0]);
		Assert.Contains("MainMenu/UIRoot/Store/FloatingBackground/CloseStoreButton [button]", runSteps[1]);
		Assert.Contains("MainMenu/UIRoot/Store/Scroll/Grid/CoinPackCard/Value \"125\"", runSteps[1]);
		Assert.Contains("PauseView/Title \"PAUSED\"", runSteps[2]);
		Assert.DoesNotContain("MainMenu/UIRoot/Store/", runSteps[2]);
		Assert.DoesNotContain("exception:", output + run);
	}

	[Fact]
	public void anAdFromTheAdCardMutesTheAudioThenGivesThreeCoinsAndFullEnergy() {
		string save = saveWithEnergy(1, 1);
		string output = play(STORE + "tap CoinsForAdsCard\nprefs\nwait 4\nshow\nprefs\ntap OkButton\n#call otherAd\nwait 4\nshow\nprefs\nquit\n", save);
		string next = play("wait 2\nshow\nquit\n", save);

		string[] steps = output.Split(new[] { "> wait 4", "\nother ad" }, StringSplitOptions.None);
		Assert.Contains("E = 1", steps[0]);
		Assert.Contains("musicEnabled = 0\nsfxEnabled = 0", steps[0]);
		Assert.Contains("ValvorioOneButtonDialogUI/TweenRoot/Title \"AD REWARD\"", steps[1]);
		Assert.Contains("Description \"3 coins received!\"", steps[1]);
		Assert.Contains("CounterView/Coins/Count \"3\"", steps[1]);
		Assert.Contains("E = 5", steps[1]);
		Assert.Contains("Stars = 3", steps[1]);
		Assert.Contains("musicEnabled = 1\nsfxEnabled = 1", steps[1]);
		// A later ad that the card did not ask for gives no coins.
		Assert.Contains("Stars = 3\n", steps[3]);
		Assert.DoesNotContain("AD REWARD", steps[3]);
		Assert.Contains("CounterView/Coins/Count \"3\"", next);
		Assert.DoesNotContain("exception:", output + next);
	}

	[Fact]
	public void energyComesBackOneEveryTenMinutesOfTheClockAndARunSpendsOne() {
		string toLevel = "wait 2\ntap 1. INTRO\nwait 1\ntap 1-1   Roll On\nwait 1\ntap PlayButton\nwait 2\n";
		string empty = play(toLevel + "show\nprefs\nquit\n", saveWithEnergy(0, 5));
		string output = play(toLevel + "prefs\nswipe left\nswipe left\nwait 1.1\nshow\nprefs\nquit\n", saveWithEnergy(0, 25));

		Assert.Contains("ValvorioOneButtonDialogUI/TweenRoot/Title \"OUT OF ENERGY\"", empty);
		// The clock runs on while the session starts: a slow machine may show a second or more less.
		Assert.Matches("Description \"Next energy in 4:5[0-9]\"", empty);
		Assert.Contains("E = 0", empty);
		// Two whole periods have passed: two points back, the level plays, falling off the track spends one.
		string[] run = output.Split("> swipe left");
		Assert.Contains("E = 2", run[0]);
		Assert.DoesNotContain("OUT OF ENERGY", output);
		Assert.Contains("FailView/Title \"CRASHED\"", output);
		Assert.Contains("EnergyCountUpdate/Popup/Count \"1\"", output);
		Assert.Contains("E = 1", run[2]);
		Assert.DoesNotContain("exception:", empty + output);
	}

	[Fact]
	public void aRedeemedCodeGoesToTheOfferServiceAndOnlyARegisteredOfferGivesCoins() {
		string redeem = "tap RedeemCodeCard\nwait 1\ntype {0}\ntap PositiveButton\nwait 1\nshow\nprefs\ntap OkButton\n";
		string output = play(STORE + string.Format(redeem, "NOPE") + "#call offer GIFT20 coins 20\n" + string.Format(redeem, "GIFT20") + "quit\n");

		string[] steps = output.Split("\noffer ");
		Assert.Contains("ValvorioOneButtonDialogUI/TweenRoot/Title \"CODE REDEMPTION FAILED\"", steps[0]);
		Assert.DoesNotContain("Stars =", steps[0]);
		Assert.Contains("ValvorioOneButtonDialogUI/TweenRoot/Title \"CONGRATULATIONS!\"", steps[1]);
		Assert.Contains("Description \"20 FREE COINS RECEIVED\"", steps[1]);
		Assert.Contains("Stars = 20", steps[1]);
		Assert.DoesNotContain("GameVersion", output);
		Assert.DoesNotContain("exception:", output);
	}
}
