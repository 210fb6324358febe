using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// The costume jobs played through the host.
public class CostumeJobTests {
	/// First launch: the intro's play button starts Tutorial1, which finishes by just rolling.
	private const string FINISH_TUTORIAL1 = "wait 2\ntap IntroPlayButton\nwait 1\nswipe up\nwait 8\n";
	/// Leaving the first finish of a first-party level opens the free box; the second tap closes it.
	private const string TAKE_REWARD_BOX = "tap MenuButton\nwait 1\ntap RewardBox\nwait 4\ntap RewardBox\nwait 2\n";
	private const string COSTUME = "MainMenu/UIRoot/MenuContainer/Costume/";

	/// A save folder whose PlayerPrefs file already holds these "kind\tkey\tvalue" lines.
	internal static string saveWith(params string[] _lines) {
		string save = Session.newDataPath();
		Directory.CreateDirectory(save);
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), string.Join("\n", _lines) + "\n");
		return save;
	}

	[Fact]
	public void leavingTheFirstFinishedTutorialOpensAFreeBoxThatUnlocksABallSkin() {
		string output = Session.play(FINISH_TUTORIAL1 + "tap MenuButton\nwait 1\nshow\ntap RewardBox\nwait 4\nprefs\n"
			+ "tap RewardBox\nwait 2\nshow\nquit\n");

		string[] parts = output.Split("> tap RewardBox");
		Assert.Contains("MainMenu/UIRoot/FirstTimeReward/BoxRoot/RewardBox [button]", parts[0]);
		// Track 1 gives body wear: one of the three locked balls joins the default one (id 8).
		Assert.Matches(new Regex(@"GearInventory = 1\^1;5\^5;8\^(9|10|11)\^8;20\n"), parts[1]);
		Assert.DoesNotContain("FirstTimeReward", parts[2]);
		Assert.Contains("Costumes/Count \"1/8\"", parts[2]);
		Assert.Contains("LevelCard/Title \"1-1   Roll On\"", parts[2]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aLaterFinishedLevelShowsTheHourlySpecialThenReturnsToTheMenu() {
		string output = Session.play(FINISH_TUTORIAL1 + TAKE_REWARD_BOX + "tap PlayButton\nwait 1\nswipe up\nwait 8\n"
			+ "tap MenuButton\nwait 1\nshow\nwait 4\nshow\nquit\n");

		string[] parts = output.Split("> wait 4\n");
		string special = parts[parts.Length - 2];
		Assert.Matches(new Regex("RandomGear/TimeLeft \"Special of Hour - Ends in [0-5]?[0-9] min\""), special);
		Assert.Matches(new Regex("RandomGear/Headwear \"(No Hat|Cap|Top Hat|Crown)\""), special);
		Assert.Matches(new Regex("RandomGear/Facewear \"(No Glasses|Shades|Monocle)\""), special);
		Assert.Matches(new Regex("RandomGear/Bodywear \"(Classic|Gold|Ice|Lava) Ball\""), special);
		Assert.DoesNotContain("RandomGear", parts[parts.Length - 1]);
		Assert.Contains("Footer/CostumeTab [button]", parts[parts.Length - 1]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void theCostumeTabCyclesOnlyUnlockedGearAndTheChoiceIsLoadedAtTheNextLaunch() {
		string save = Session.newDataPath();
		string first = Session.play(FINISH_TUTORIAL1 + TAKE_REWARD_BOX + "tap CostumeTab\nwait 1\nshow\ntap NextBody\nquit\n", save);
		string second = Session.play("wait 2\ntap CostumeTab\nwait 1\nshow\nprefs\nquit\n", save);

		// Two balls unlocked, one hat and one pair of glasses: only the ball arrows show.
		foreach (string shown in new[] { first, second }) {
			Assert.Contains(COSTUME + "Customization/NextBody [button]", shown);
			Assert.Contains(COSTUME + "Customization/PreviousBody [button]", shown);
			Assert.DoesNotContain("Customization/NextHat", shown);
			Assert.DoesNotContain("Customization/NextGlasses", shown);
		}
		// Saved on quit: the won ball is selected.
		Assert.Matches(new Regex(@"GearInventory = 1\^1;5\^5;(9|10|11)\^\1\^8;20\n"), second);
		Assert.DoesNotContain("exception:", first + second);
	}

	[Fact]
	public void leavingTheCostumeTabTakesItsShownPageOutOfPlay() {
		string save = saveWith("s\tGearInventory\t1^3^1;5^5;8^8;20");
		string output = Session.play("wait 2\ntap CostumeTab\nwait 1\ntap LevelsTab\nwait 1\nshow\n"
			+ "tap CostumeTab\nwait 1\ntap MoreButton\nwait 1\ntap LevelsTab\nwait 1\nshow\ntap CostumeTab\nwait 1\nshow\nquit\n", save);

		string[] parts = output.Split("> show\n");
		// Left from the customization page, then from the slot machine; back on the tab, the page again.
		Assert.DoesNotContain("Customization/NextHat", parts[1]);
		Assert.DoesNotContain("SlotMachine/Items/Box", parts[2]);
		Assert.Contains(COSTUME + "Customization/NextHat [button]", parts[3]);
		Assert.DoesNotContain("SlotMachine/Items/Box", parts[3]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void theSlotMachineTakesFiveCoinsForARandomLockedItemAndAsksForCoinsWhenShort() {
		// Tutorial1 and Tutorial2 (the spike dodged to the left) give 6 coins.
		string output = Session.play(FINISH_TUTORIAL1 + "tap NextButton\nwait 1\nswipe up\nwait 3\nswipe left\nwait 8\n"
			+ TAKE_REWARD_BOX + "tap CostumeTab\nwait 1\ntap MoreButton\nwait 1\nshow\nprefs\n"
			+ "tap Box2\nwait 4\nshow\nprefs\ntap Box2\nwait 2\nshow\ntap Box1\nwait 1\nshow\nquit\n");

		string[] parts = output.Split("> tap Box");
		Assert.Contains("SlotMachine/TopLabel \"Pick a Box\"", parts[0]);
		Assert.Contains("SlotMachine/PriceLabel \"Win 1 item / 5 coins\"", parts[0]);
		Assert.Contains("Stars = 6\n", parts[0]);
		// Won: an item beside the free glasses (going on with Next left only Tutorial2's box), saved
		// with the wallet.
		Assert.Contains("SlotMachine/TopLabel \"You won!\"", parts[1]);
		Assert.Contains("Costumes/Count \"2/8\"", parts[1]);
		Assert.Contains("Stars = 1\n", parts[1]);
		// Closing is free; the next box finds too few coins.
		Assert.Contains("SlotMachine/TopLabel \"Pick a Box\"", parts[2]);
		Assert.Contains("Coins/Count \"1\"", parts[2]);
		Assert.Contains("TweenRoot/Title \"OUT OF COINS\"", parts[3]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aGearSetIsBoughtWornAndKeptWithItsPiecesAtTheNextLaunch() {
		string save = saveWith("i\tStars\t30");
		string first = Session.play("wait 2\ntap CostumeTab\nwait 1\ntap MoreButton\nwait 1\ntap MoreButton\nwait 1\nshow\n"
			+ "tap NextSet\nshow\ntap NextSet\ntap UnlockSetButton\nwait 0.5\nshow\ntap PositiveButton\nwait 0.5\nshow\nprefs\n"
			+ "tap NextSet\ntap UnlockSetButton\nwait 0.5\ntap PositiveButton\nwait 0.5\ntap PreviousSet\ntap WearSetButton\nquit\n", save);
		string second = Session.play("wait 2\nprefs\nquit\n", save);

		string[] parts = first.Split("> show\n");
		// The Winter Set (locked after 1.1) is not listed in this 1.2 build.
		Assert.Contains(COSTUME + "GearSets/SetName \"Party Set\"", parts[1]);
		Assert.Contains(COSTUME + "GearSets/Cost \"15\"", parts[1]);
		Assert.Contains(COSTUME + "GearSets/SetName \"Volcano Set\"", parts[2]);
		Assert.Contains("Description \"Unlock Party Set for 15 coins?\"", parts[3]);
		Assert.Contains(COSTUME + "GearSets/WearSetButton [button]", parts[4]);
		Assert.Contains("GearInventory = 3^3^1;6^6^5;11^11^8;20\nGearSets = 1\n", parts[4]);
		Assert.Contains("Stars = 15\n", parts[4]);
		// Both sets bought (the Volcano Set worn on purchase), then the Party Set worn again.
		Assert.Contains("GearInventory = 3^4^3^1;6^6^5;11^9^11^8;20\nGearSets = 3#1\n", second);
		Assert.Contains("Stars = 0\n", second);
		Assert.DoesNotContain("exception:", first + second);
	}
}
