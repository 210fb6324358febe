using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// The rules the playing jobs rest on, run in-process on the game's classes: medals, the first
/// attempt, coins kept at a checkpoint, energy and the generated track's length.
[Collection("in-process")]
public class RunRuleTests : IDisposable {
	public RunRuleTests() {
		Application.persistentDataPath = Session.newDataPath();
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
	}

	public void Dispose() {
		PlayerLoop.Reset();
	}

	/// A finish as LevelPlayData scores it, over level lists with no next level to open.
	private static List<StarChallenge> finish(Leveldefinition _level, int _tries, int _collected, int _total) {
		new GameObject("LevelData").AddComponent<LevelData>().parties = new List<LevelParty>();
		LevelPlayData.didFinishLevel = true;
		LevelPlayData.newTriesTotal = _tries;
		LevelPlayData.coinsCollected = _collected;
		LevelPlayData.coinsInLevel = _total;
		Game.exitLevelAction = Game.showNag;
		return _level.checkChallenges();
	}

	private static string types(List<StarChallenge> _challenges) {
		return _challenges == null ? "" : string.Join(" ", _challenges.Select((StarChallenge _c) => _c.type.ToString()).OrderBy((string _t) => _t));
	}

	[Theory]
	[InlineData(59.5f, 8, "AllCoins Finish ParTime")]
	// The par time counts when equalled; a coin short misses the coin medal.
	[InlineData(60f, 7, "Finish ParTime")]
	[InlineData(60.5f, 9, "AllCoins Finish")]
	public void aFinishEarnsEachMedalItMeetsOnceWithACoinForEach(float _bestTime, int _collected, string _earned) {
		StarWallet.raw_currentAvailable = 0;
		Leveldefinition level = new Leveldefinition("RuleLevel", "");
		level.levelSerializeable = new LevelSerializeable("RuleLevel");
		level.levelSerializeable.bestTime = _bestTime;

		Assert.Equal(_earned, types(finish(level, 1, _collected, 8)));
		int medals = _earned.Split(' ').Length;
		Assert.Equal(medals, PlayerPrefs.GetInt("Stars"));
		Assert.Equal(medals, level.levelSerializeable.completedChallenges.Count);

		Assert.Null(finish(level, 1, _collected, 8));
		Assert.Equal(medals, PlayerPrefs.GetInt("Stars"));
	}

	[Theory]
	[InlineData(0, 1, true, 2)]
	[InlineData(0, 2, false, 1)]
	// Burned earlier by a death, a restart, a skip or leaving the level.
	[InlineData(1, 1, false, 1)]
	public void theFirstAttemptMedalIsDecidedOnceAtTheFirstFinish(int _status, int _tries, bool _earned, int _statusAfter) {
		LevelDefinitionGenerated level = new LevelDefinitionGenerated("RuleDaily", "");
		level.levelSerializeable = new LevelSerializeable("RuleDaily");
		level.levelSerializeable.firstAttemptStatus = _status;

		Assert.Equal(_earned, types(finish(level, _tries, 0, 0)).Contains("FirstAttempt"));
		Assert.Equal(_statusAfter, level.levelSerializeable.firstAttemptStatus);

		finish(level, 1, 0, 0);
		Assert.Equal(_statusAfter, level.levelSerializeable.firstAttemptStatus);
	}

	private static Coin coinAt(float _z) {
		GameObject coin = new GameObject("Coin");
		coin.transform.position = new Vector3(0f, 0.5f, _z);
		coin.AddComponent<SphereCollider>();
		return coin.AddComponent<Coin>();
	}

	[Fact]
	public void aDeathKeepsTheCoinsTakenBeforeTheCheckpointAndBringsBackTheRest() {
		LevelPlayData.init();
		Leveldefinition level = new Leveldefinition("RuleCoins", "");
		level.levelSerializeable = new LevelSerializeable("RuleCoins");
		level.coinCount = 4;
		LevelListItem3.simulateSelection(level);
		Coin[] coins = { coinAt(1001f), coinAt(1002f), coinAt(1003f), coinAt(1004f) };
		PlayerLoop.Step(1f / 60f);

		coins[0].manualTrigger();
		coins[1].manualTrigger();
		GameObject runner = new GameObject("Runner");
		runner.layer = 28;
		new GameObject("Checkpoint").AddComponent<Checkpoint>().SendMessage("OnTriggerEnter", runner.AddComponent<SphereCollider>());
		coins[2].manualTrigger();
		Assert.Equal(3, LevelPlayData.coinsCollected);

		DeathCondition.triggerDeathCondition(DeathCondition.DeathStyle.collide);
		Assert.Equal(2, LevelPlayData.coinsCollected);
		Assert.Equal(1, new LevelSerializeable("RuleCoins").firstAttemptStatus);

		// The track is rebuilt after a death: its coins find out whether they were taken.
		Coin[] rebuilt = { coinAt(1001f), coinAt(1002f), coinAt(1003f), coinAt(1004f) };
		PlayerLoop.Step(1f / 60f);
		Assert.Equal(new[] { false, false, true, true }, rebuilt.Select((Coin _c) => _c.GetComponent<Collider>().enabled).ToArray());
	}

	[Fact]
	public void theBinaryTrackRunsToFiveHundred() {
		RandomValvorio.Initialize(7);
		BinaryLevelGen generator = new BinaryLevelGen { obstaclePrefabs = new GameObject[0], coinPrefabs = new GameObject[0] };

		float end = generator.generate(new Vector3(0f, 0f, 20f), null).z;

		Assert.InRange(end, 500f, 550f);
		if (end >= 501f) {
			Assert.Equal(0, generator.coinCount);
		}
	}
}

/// The rules of the playing jobs that show only in a played session: the skip price and the way a
/// finished level is left.
public class RunSessionRuleTests {
	[Theory]
	// Nothing earned yet: the skip costs a coin, more than the wallet holds.
	[InlineData("wait 2\ntap IntroPlayButton\nwait 3\nswipe up\n", "SkipButton/CoinCost/Label \"-1\"", "OUT OF COINS")]
	// The next level is open already.
	[InlineData(RunJobTests.ROLL_TUTORIAL1 + "tap RetryButton\nwait 3\nswipe up\n", "SkipButton/Free \"FREE\"", "SKIP LEVEL")]
	public void theSkipCostsACoinAndIsFreeWhenTheNextIsOpen(string _run, string _price, string _dialog) {
		string output = Session.play(_run + "tap PauseButton\nshow\ntap SkipButton\nwait 0.5\nshow\nquit\n");

		Assert.Contains(_price, output);
		Assert.Contains("TweenRoot/Title \"" + _dialog + "\"", output);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aFinishThatOpensNothingNewLeavesThroughTheHourlySpecial() {
		string output = Session.play(RunJobTests.ROLL_TUTORIAL1 + "tap MenuButton\nwait 1\ntap RewardBox\nwait 4\ntap RewardBox\nwait 2\n"
			+ "tap 1-1   Roll On\nwait 1\ntap PlayButton\nwait 3\nswipe up\nwait 8\ntap MenuButton\nwait 1\nshow\nwait 5\nshow\nquit\n");

		string[] shows = output.Split("> show");
		Assert.Contains("RandomGear/TimeLeft \"Special of Hour - Ends in ", shows[1]);
		Assert.DoesNotContain("FirstTimeReward", shows[1]);
		Assert.Contains("LevelCard/Title \"1-1   Roll On\"", shows[2]);
		Assert.DoesNotContain("RandomGear", shows[2]);
		Assert.DoesNotContain("exception:", output);
	}
}
