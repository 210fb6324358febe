using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// The generated track's length and coins by the daily seed, run in-process on the generator the
/// daily level measures its coins with, and where its pieces land and move.
[Collection("in-process")]
public class RunRuleTests {
	[Theory]
	// Room for the coin finale: the coins end at the goal, 500.
	[InlineData(2, 20f, 500f, 8)]
	// 50 to 70 units left: one plain gap fills them, no coins.
	[InlineData(7, 20f, 500f, 0)]
	// Under 50 left: the gap is stretched to 50, past 500.
	[InlineData(3, 20f, 503f, 0)]
	// No obstacle run fits: one plain gap of 50.
	[InlineData(2, 450f, 500f, 0)]
	// Starting at 500: nothing is added.
	[InlineData(2, 500f, 500f, 0)]
	public void theBinaryTrackEndsAtFiveHundredWithCoinsOrAPlainGap(int _seed, float _start, float _end, int _coins) {
		RandomValvorio.Initialize(_seed);
		BinaryLevelGen generator = new BinaryLevelGen { obstaclePrefabs = new GameObject[0], coinPrefabs = new GameObject[0] };

		Assert.Equal(_end, generator.generate(new Vector3(0f, 0f, _start), null).z);
		Assert.Equal(_coins, generator.coinCount);
	}

	[Fact]
	public void aShapeLandsAtItsPlaceAfterTheGeneratedRootAndAMoverFollowsItsOwnCurve() {
		PlayerLoop.Reset();
		GameObject root = new GameObject("generatedObjects");
		root.transform.position = new Vector3(1.5f, 0f, 10f);
		DefaultShapeGenerator shape = new GameObject("Block").AddComponent<DefaultShapeGenerator>();
		shape.prefabTargets = new GameObject[] { new GameObject("Piece") };
		PingPongMover mover = new GameObject("Mover").AddComponent<PingPongMover>();
		mover.xMovement = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 2f));

		shape.generate(new Vector3(0f, 0f, 20f), root.transform);
		PlayerLoop.Run(2f);
		Assert.Equal(new Vector3(1.5f, 0f, 30f), root.transform.GetChild(0).position);
		Assert.Equal(2f, mover.transform.position.x);
		PlayerLoop.Reset();
	}
}

/// The rules of the playing jobs that show in a played session: the skip price, medals counted
/// once and the first attempt burned by a restart.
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
	public void eachMedalIsEarnedOnceWithACoinAtTheFirstFinishThatMeetsIt() {
		string run = "wait 3\nswipe up\n{0}wait 12\nshow\nprefs\n";
		string output = Session.play("wait 2\ntap IntroPlayButton\n" + string.Format(run, "swipe left\n") + "tap RetryButton\n"
			+ string.Format(run, "") + "tap RetryButton\n" + string.Format(run, "") + "quit\n");

		// Off the coin lane: the finish and the par time, not the coins.
		string[] runs = output.Split("> tap RetryButton");
		Assert.Contains("CoinsMedal/Info \"COLLECT\\n0/8\"", runs[0]);
		Assert.DoesNotContain("CoinsMedal/Icon", runs[0]);
		Assert.Contains("CoinsEarned \"+2 Coins\"", runs[0]);
		Assert.Contains("Stars = 2\n", runs[0]);
		// Every coin: only the coin medal is new.
		Assert.Contains("CoinsMedal/New/Label \"NEW!\"", runs[1]);
		Assert.Single(Regex.Matches(runs[1], "NEW!"));
		Assert.Contains("CoinsEarned \"+1 Coins\"", runs[1]);
		Assert.Contains("Stars = 3\n", runs[1]);
		// Nothing new: no count-up.
		Assert.DoesNotContain("NEW!", runs[2]);
		Assert.DoesNotContain("CoinsEarned", runs[2]);
		Assert.Contains("Stars = 3\n", runs[2]);
		Assert.DoesNotContain("exception:", output);
	}

	[Fact]
	public void aDailyLevelRestartedOnceFinishesWithoutTheFirstAttemptMedal() {
		string save = CostumeJobTests.saveWith("i\tIntroShown\t1", "s\tTutorial3\tTutorial3%2A1%2A1%2A1%2A10%2A0%7C0");
		string output = Session.play("wait 2\ntap # DAILY\nwait 3\ntap #-1   Daily Groove\nwait 3\ntap PlayButton\nwait 4\nswipe up\nwait 1\n"
			+ "tap PauseButton\ntap RestartButton\nwait 3\nswipe up\nwait 55\nshow\nprefs\nquit\n", save);

		Assert.Contains("VictoryView/LevelTitle \"#-1   Daily Groove\"", output);
		Assert.Contains("TimeMedal/Info \"FIRST\\nATTEMPT\"", output);
		Assert.DoesNotContain("TimeMedal/Icon", output);
		// The finish and, on a day whose coins all lie in the centre lane, the coins; never the first attempt.
		Assert.Matches("Daily1 = Daily1\\*1\\*\\d+\\*1\\*[0-9.]+(\\*1)?\\*0\\|1\n", output);
		Assert.DoesNotContain("exception:", output);
	}
}

/// The shared helpers the run rests on, run in-process: timers under the game's pause, the slow
/// motion, curve animations, typed resource loads and the print helpers.
[Collection("in-process")]
public class RunHelperRuleTests : IDisposable {
	public RunHelperRuleTests() {
		PlayerLoop.Reset();
	}

	public void Dispose() {
		PlayerLoop.Reset();
	}

	[Fact]
	public void theGlobalPauseHoldsOnlyTheTimersMarkedPauseable() {
		string fired = "";
		Timer plain = Timer.create();
		plain.setTimer(0.5f, () => fired += "plain ");
		Timer pausedByHand = Timer.create();
		pausedByHand.pause();
		pausedByHand.resume();
		pausedByHand.setTimer(0.5f, () => fired += "byHand ");
		Timer pauseable = Timer.create();
		pauseable.globallyPauseable = true;
		pauseable.setTimer(0.5f, () => fired += "pauseable ");

		Timer.globalPause();
		PlayerLoop.Run(1f);
		Assert.Equal("plain byHand ", fired);
		Timer.globalResume();
		PlayerLoop.Run(1f);
		Assert.Equal("plain byHand pauseable ", fired);
	}

	[Fact]
	public void aSecondSlowDownLastsItsFullHalfSecond() {
		new GameObject("TimeFreeze").AddComponent<TimeFreeze>();

		// Each second of play is 0.3 s of slowed time.
		TimeFreeze.slowTime();
		PlayerLoop.Run(1f);
		TimeFreeze.slowTime();
		PlayerLoop.Run(1f);
		Assert.Equal(0.3f, Time.timeScale);
		PlayerLoop.Run(1f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void aCurveAnimatorWaitsForAnimateAndALoopingCurveKeepsRunning() {
		GameObject target = new GameObject("Animated");
		int frames = 0;
		int completions = 0;
		CurveAnimator animator = CurveAnimator.create(target, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f)), (float _v) => frames++);
		animator.animationComplete += () => completions++;
		PlayerLoop.Run(1f);
		Assert.Equal(0, frames + completions);

		AnimationCurve loop = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f));
		loop.postWrapMode = WrapMode.Loop;
		CurveAnimator.create(target, loop, (float _v) => frames++, true);
		PlayerLoop.Run(1f);
		Assert.Equal(60, frames);
		Assert.Equal(0, completions);
	}

	[Fact]
	public void aTypedLoadReturnsAnAssetOfASubclass() {
		Assert.IsType<Texture2D>(ResourcesHelper.Load<Texture>("Textures/MaskRGB"));
	}

	[Fact]
	public void thePrintHelpersLogAnEmptyCollectionAsAnEmptyLine() {
		List<string> logged = new List<string>();
		Application.LogCallback keep = (string _text, string _stack, LogType _type) => logged.Add(_text);
		Application.logMessageReceived += keep;
		try {
			EasyDebug.printArray(new int[0]);
			EasyDebug.printList(new List<int>());
			EasyDebug.printDictionary(new Dictionary<object, object>());
			EasyDebug.printList(new List<int> { 1, 2 });
		} finally {
			Application.logMessageReceived -= keep;
		}
		Assert.Equal(new[] { "", "", "", "1\n2" }, logged);
	}
}
