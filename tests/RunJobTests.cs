/*
 * Plays levels through full host sessions the way a player would, using taps, swipes and waits,
 * then asserts on the printed scene and preferences. The script constants build on each other
 * (ROLL_TUTORIAL1, then START_TUTORIAL2, then FINISH_FIRST_PARTY), so a test can begin at a known
 * point of the game. Splitting the output on "> show" gives index 0 for the text before the first
 * show and index n for the text after the nth show. The hooks trackCoins, victoryEffects and
 * endMusic only run when "RunJobTests" is passed as the hooks class. They run inside the session's
 * copy of the game, so their static state starts fresh in each session.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Text.RegularExpressions;
using Xunit;

/// The playing jobs through the host, as a player does them.
public class RunJobTests {
	/// First launch: the intro's play button goes straight into Tutorial1, which rolls to its goal.
	public const string ROLL_TUTORIAL1 = "wait 2\ntap IntroPlayButton\nwait 3\nswipe up\nwait 8\n";
	/// On from Tutorial1's victory to Tutorial2 (a spike in the centre lane at z 42), its run started.
	public const string START_TUTORIAL2 = ROLL_TUTORIAL1 + "tap NextButton\nwait 3\nswipe up\n";
	/// Tutorial2 skipped for a coin, Tutorial3 jumped over its hurdle and spike and steered onto its
	/// coins to the goal; the menu, behind the first party's reward box, comes back.
	public const string FINISH_FIRST_PARTY = START_TUTORIAL2 + "tap PauseButton\ntap SkipButton\nwait 0.5\ntap PositiveButton\nwait 3\n"
		+ "swipe up\nwait 4.25\nswipe up\nwait 0.5\nswipe right\nwait 6\n"
		+ "tap MenuButton\nwait 1\ntap RewardBox\nwait 4\ntap RewardBox\nwait 2\n";

	/// <summary>
	/// Tutorial1 has to be finished once first; only after that does the second launch, on the same
	/// save, start in the menu with levels to pick.
	/// </summary>
	[Fact]
	public void aLevelChosenInTheMenuIsBuiltAndPlayedToItsGoal() {
		string save = Session.newDataPath();
		Session.play(ROLL_TUTORIAL1 + "quit\n", save);
		string output = Session.play("wait 2\ntap 1. INTRO\nwait 1\ntap 1-2   Side Step\nwait 1\ntap PlayButton\nwait 3\n"
			+ "swipe up\nwait 1.5\nshow\nwait 1\nswipe left\nwait 6\nshow\nquit\n", save);

		Assert.Contains("IngameUi/Attempt \"Side Step\"", output);
		Assert.Contains("IngameUi/Coins \"0/8\"", output);
		Assert.Contains("VictoryView/LevelTitle \"1-2   Side Step\"", output);
		Assert.DoesNotContain("CRASHED", output);
		Assert.DoesNotContain("exception:", output);
	}

	/// Hook: the coins on the generated track, asleep ones too, by position.
	private static string trackCoins(string _) {
		// Inactive coins are included (the true argument), so coins that are already asleep still
		// count.
		List<string> coins = new List<string>();
		foreach (Coin coin in GameObject.Find("generatedObjects").GetComponentsInChildren<Coin>(true)) {
			coins.Add(coin.transform.position.ToString());
		}
		// Sorting the position strings makes the list independent of hierarchy order, so two loads
		// can be compared as text.
		coins.Sort();
		return "track coins " + coins.Count + ": " + string.Join(" ", coins);
	}

	/// <summary>
	/// The two cases get their goal in different ways, but each must equal the coin count actually
	/// built.
	/// </summary>
	[Theory]
	// Its goal measured from the level's GeneratorPrime.
	[InlineData("#-1   Daily Groove")]
	// Its goal drawn from the level's coin range.
	[InlineData("#-2   Daily Rush")]
	public void aDailyLevelBuildsItsSeededTrackWithTheGoalItsInfoPageShows(string _level) {
		string save = CostumeJobTests.saveWith("i\tIntroShown\t1", "s\tMoves1\tMoves1*1*0*0*0|0");
		string output = Session.play("tap # DAILY\nwait 3\ntap " + _level + "\nwait 1\nshow\ntap PlayButton\nwait 4\n#call trackCoins\n"
			+ "swipe up\nwait 1\nshow\ntap PauseButton\ntap RestartButton\nwait 4\n#call trackCoins\nquit\n", save, "RunJobTests");

		// The pattern's doubled escape matches a literal backslash-n in the printed label; group 1
		// is the goal number.
		string goal = Regex.Match(output, "CoinsMedal/Info \"COLLECT\\\\n(\\d+)\"").Groups[1].Value;
		MatchCollection loads = Regex.Matches(output, "track coins (\\d+): .*");
		// One trackCoins call before the restart and one after give exactly two matches.
		Assert.Equal(2, loads.Count);
		Assert.Equal(goal, loads[0].Groups[1].Value);
		Assert.Contains("IngameUi/Coins \"0/" + goal + "\"", output);
		// Identical full lines mean the restart rebuilt the same seeded track, coin for coin.
		Assert.Equal(loads[0].Value, loads[1].Value);
		Assert.DoesNotContain("exception:", output);
	}

	/// <summary>
	/// With the spike in the centre lane, a lane change at 2.5 s or a jump at 3 s clears it; a slam
	/// right after the jump, or a swipe made while paused, ends in the crash.
	/// </summary>
	[Theory]
	[InlineData("wait 2.5\nswipe left\n", "LEVEL COMPLETE")]
	[InlineData("wait 3\nswipe up\n", "LEVEL COMPLETE")]
	[InlineData("wait 3\nswipe up\nswipe down\n", "CRASHED")]
	[InlineData("wait 2.5\ntap PauseButton\nswipe left\ntap ResumeButton\n", "CRASHED")]
	public void swipesChangeLaneJumpAndSlamButNotWhilePaused(string _moves, string _result) {
		string output = Session.play(START_TUTORIAL2 + _moves + "wait 6\nshow\nquit\n");

		// The expected title selects which view's path to look under.
		Assert.Contains("UIRoot/" + (_result == "CRASHED" ? "FailView" : "VictoryView") + "/Title \"" + _result + "\"", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void coinsAreTakenAsTheBallPassesAndTheCounterAndTimerFollow() {
		string output = Session.play("wait 2\ntap IntroPlayButton\nwait 3\nshow\nswipe up\nwait 2\nshow\nwait 3.5\nshow\nquit\n");

		// shows[1] comes before the run starts, shows[2] is 2 s in and shows[3] is 3.5 s later;
		// the patterns allow one coin or one second either way for timing.
		string[] shows = output.Split("> show");
		Assert.DoesNotContain("IngameUi", shows[1]);
		Assert.Matches("IngameUi/Coins \"[12]/8\"", shows[2]);
		Assert.Contains("IngameUi/Coins \"8/8\"", shows[3]);
		Assert.Contains("IngameUi/Attempt \"Roll On\"", shows[2]);
		Assert.Matches("IngameUi/Time \"0[12]:\\d\\d\"", shows[2]);
		Assert.Matches("IngameUi/Time \"05:\\d\\d\"", shows[3]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void theSpikeKillsSpendsEnergyAndTheFailViewRetries() {
		// One crash uses one energy point (E = 4), and the retry counts as attempt 2.
		string output = Session.play(START_TUTORIAL2 + "wait 5\nshow\nprefs\ntap RetryButton\nwait 3\nswipe up\nwait 1\nshow\nquit\n");

		Assert.Contains("FailView/Title \"CRASHED\"", output);
		Assert.Contains("FailView/LevelTitle \"1-2   Side Step\"", output);
		Assert.Contains("FailView/MenuButton [button]", output);
		Assert.Contains("E = 4", output);
		Assert.Matches("Time = \\d+", output);
		Assert.Contains("Tutorial2 = Tutorial2*1*0*0*0|1", output);
		Assert.Contains("IngameUi/Attempt \"Attempt 2\"", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void pauseStopsTheRunResumeWaitsTwoSecondsRestartAndQuitWork() {
		string output = Session.play("wait 2\ntap IntroPlayButton\nwait 3\nswipe up\nwait 1\ntap PauseButton\nshow\nwait 1\nshow\n"
			+ "tap ResumeButton\nwait 1\nshow\nwait 1.5\nshow\ntap PauseButton\ntap RestartButton\nwait 2\nswipe up\nwait 1\nshow\n"
			+ "tap PauseButton\ntap QuitButton\nwait 3\nshow\nprefs\nquit\n");

		// shows[1] is right after pausing and shows[2] a second later; shows[3] is one second
		// after resume, still inside the two-second wait, and shows[4] is 1.5 s after that, so the
		// clock has moved; shows[5] is after the restart and shows[6] is in the menu after
		// quitting.
		string[] shows = output.Split("> show");
		Assert.Contains("PauseView/Title \"PAUSED\"", shows[1]);
		Assert.Contains("PauseView/LevelTitle \"1-1   Roll On\"", shows[1]);
		string paused = timeLabel(shows[1]);
		Assert.Equal(paused, timeLabel(shows[2]));
		Assert.Equal(paused, timeLabel(shows[3]));
		Assert.DoesNotContain("PAUSED", shows[3]);
		Assert.NotEqual(paused, timeLabel(shows[4]));
		Assert.Contains("IngameUi/Attempt \"Attempt 2\"", shows[5]);
		Assert.DoesNotContain("IngameUi", shows[6]);
		Assert.Contains("LevelCard/Title \"1-1   Roll On\"", shows[6]);
		Assert.Contains("Tutorial1 = Tutorial1*1*0*0*0|1", shows[6]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aQuitBehindAWaitingRewardLeavesNothingOfTheRunUnderTheBox() {
		// The second PauseButton tap, after quitting, tries to reach the run's UI behind the
		// reward box; shows[1] must contain none of it.
		string output = Session.play(START_TUTORIAL2 + "wait 0.5\ntap PauseButton\ntap QuitButton\nwait 1\ntap PauseButton\nshow\n"
			+ "tap RewardBox\nwait 4\ntap RewardBox\nwait 2\nshow\nquit\n");

		string[] shows = output.Split("> show");
		Assert.Contains("FirstTimeReward/BoxRoot/RewardBox [button]", shows[1]);
		Assert.DoesNotContain("IngameUi", shows[1]);
		Assert.DoesNotContain("PauseView", shows[1]);
		Assert.DoesNotContain("FirstTimeReward", shows[2]);
		Assert.Contains("LevelCard/Title \"1-2   Side Step\"", shows[2]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aSkipFromThePauseViewCostsACoinAndMovesOn() {
		// The coin price is shown on the pause view, and the cost dialog confirms it before the
		// next level starts.
		string output = Session.play(START_TUTORIAL2 + "tap PauseButton\nshow\ntap SkipButton\nwait 0.5\nshow\ntap PositiveButton\nwait 3\n"
			+ "swipe up\nwait 1\nshow\nprefs\nquit\n");

		Assert.Contains("SkipButton/CoinCost/Label \"-1\"", output);
		Assert.Contains("ValvorioCostDialogUI/TweenRoot/Title \"SKIP LEVEL\"", output);
		Assert.Contains("IngameUi/Attempt \"Jump and Slam\"", output);
		Assert.Contains("Stars = 2", output);
		Assert.Contains("Tutorial2 = Tutorial2*1*0*0*0|1", output);
		Assert.Contains("Tutorial3 = Tutorial3*1*", output);
		Assert.DoesNotContain("exception:", output);
	}

	/// <summary>
	/// Stays null until the first victoryEffects call, which subscribes the listener.
	/// </summary>
	private static string effectsStatus;

	/// Hook: how the victory effects last ended, heard from the first call on.
	private static string victoryEffects(string _) {
		// The null check subscribes only once, so the second call just reads the last status
		// heard.
		if (effectsStatus == null) {
			effectsStatus = "none";
			ChallengeView.noMoreEffectsEvent += (ChallengeView.VictoryStatus _status) => effectsStatus = _status.ToString();
		}
		return "effects " + effectsStatus;
	}

	[Fact]
	public void theGoalCompletesTheLevelWithMedalsCoinsAndTheNextLevelOpen() {
		// The first hook call comes before the level starts, so the event raised when the victory
		// effects finish is already being listened for.
		string output = Session.play("#call victoryEffects\nwait 2\ntap IntroPlayButton\nwait 3\nswipe up\nwait 12\nshow\nprefs\n"
			+ "#call victoryEffects\ntap MenuButton\nwait 1\nshow\ntap RewardBox\nwait 4\ntap RewardBox\nwait 2\nshow\nquit\n", null, "RunJobTests");

		string[] shows = output.Split("> show");
		Assert.Contains("VictoryView/Title \"LEVEL COMPLETE\"", shows[1]);
		Assert.Contains("VictoryView/NextButton [button]", shows[1]);
		Assert.Contains("VictoryView/RetryButton [button]", shows[1]);
		// All three medals must show as earned on the first full finish.
		Assert.Equal(3, Regex.Matches(shows[1], "Medal/Icon/Earned \"EARNED\"").Count);
		Assert.Contains("ChallengeView/CoinsEarned \"+3 Coins\"", shows[1]);
		Assert.Contains("Stars = 3", shows[1]);
		// Stars is the wallet, so +3 coins arrive as Stars = 3.
		Assert.Matches("Tutorial1 = Tutorial1\\*1\\*1\\*1\\*[0-9.]+\\*2\\*1\\*0", shows[1]);
		Assert.Contains("Tutorial2 = Tutorial2*1*", shows[1]);
		Assert.Contains("effects HadNewMedals", shows[1]);
		Assert.Contains("FirstTimeReward/BoxRoot/RewardBox [button]", shows[2]);
		Assert.Contains("LevelCard/Title \"1-2   Side Step\"", shows[3]);
		Assert.DoesNotContain("FirstTimeReward", shows[3]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aRetryAfterAFinishIsACleanTry() {
		string output = Session.play(ROLL_TUTORIAL1 + "tap RetryButton\nwait 3\nswipe up\nwait 12\nshow\nprefs\nquit\n");

		// Only the output after the retry is checked, so the first victory cannot satisfy the
		// assert.
		Assert.Contains("VictoryView/Title \"LEVEL COMPLETE\"", output.Split("> tap RetryButton")[1]);
		Assert.Contains("Tutorial1 = Tutorial1*1*2*2*", output);
	}

	/// Hook: whether the level-end music plays.
	private static string endMusic(string _) {
		// Looks for the looping source that carries the track-complete clip and reports the state
		// of the first one found.
		TempAudioController audio = Object.FindObjectOfType<TempAudioController>();
		foreach (AudioSource source in audio.gameObject.GetComponents<AudioSource>()) {
			if (source.loop && source.clip == audio.trackCompleteMusic) {
				return "end music " + (source.isPlaying ? "playing" : "stopped");
			}
		}
		// This text does not match the test's "end music (\w+)" pattern, so a missing source
		// leaves the joined result empty and the assert fails.
		return "no end music";
	}

	[Theory]
	// Retried or left before the end music's 1.2 s delay: it never starts.
	[InlineData("wait 6\ntap RetryButton\n", "stopped")]
	[InlineData("wait 6\ntap MenuButton\n", "stopped")]
	// Retried while it plays: it fades out for the new run.
	[InlineData("wait 8\n#call endMusic\ntap RetryButton\n", "playing stopped")]
	public void theLevelEndMusicStopsWhenTheLevelIsRetriedOrLeft(string _leave, string _endMusic) {
		// The hook runs after the extra 3 s wait; in the third case it also runs before the retry,
		// giving two words in order.
		string output = Session.play("wait 2\ntap IntroPlayButton\nwait 3\nswipe up\n" + _leave + "wait 3\n#call endMusic\nquit\n", null, "RunJobTests");

		Assert.Equal(_endMusic, string.Join(" ", Regex.Matches(output, "end music (\\w+)").Select((Match _m) => _m.Groups[1].Value)));
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aNewlyOpenedPartyFlashesOnceBackInTheMenu() {
		string output = Session.play(FINISH_FIRST_PARTY + "show\ntap 2. MOVES\nwait 1\ntap 2-1   Speed Pads\nwait 1\ntap PlayButton\nwait 3\n"
			+ "swipe up\ntap PauseButton\ntap QuitButton\nwait 2\nshow\nquit\n");

		// shows[1] is the menu after the first party's reward and shows[2] is the menu after
		// quitting a level of the new party.
		string[] shows = output.Split("> show");
		Assert.Contains("PartyCard/Title \"2. MOVES\" [flashing]", shows[1]);
		Assert.DoesNotContain("\"1. INTRO\" [flashing]", shows[1]);
		Assert.Contains("LevelCard/Title \"2-1   Speed Pads\"", shows[2]);
		// No flashing the second time shows the flash is used up after it has been seen once.
		Assert.DoesNotContain("[flashing]", shows[2]);
		Assert.DoesNotContain("exception:", output);
	}

	/// <summary>
	/// Returns an empty string when the dump has no time label, for example while the menu is
	/// shown.
	/// </summary>
	private static string timeLabel(string _show) {
		return Regex.Match(_show, "IngameUi/Time \"([^\"]*)\"").Groups[1].Value;
	}
}
