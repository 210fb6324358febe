using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// The rules the menu jobs rest on, run in-process on the game's classes: level unlocking over the
/// menu scene, the daily seed and interval, and the back-key stack.
[Collection("in-process")]
public class MenuRuleTests : IDisposable {
	public MenuRuleTests() {
		Application.persistentDataPath = Session.newDataPath();
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
	}

	public void Dispose() {
		Time.timeScale = 1f;
		PlayerLoop.Reset();
	}

	[Theory]
	// A fresh save: the very first level, the generated ones and the tutorial entry.
	[InlineData("", "Daily1 Daily2 Tutorial1")]
	// A finished level opens the next one.
	[InlineData("Tutorial1*1*1*1*10|0", "Daily1 Daily2 Tutorial1 Tutorial2")]
	// The last level of a party opens the first of the next party.
	[InlineData("Tutorial3*1*1*1*10|0", "Daily1 Daily2 Tutorial1 Tutorial3 Moves1")]
	// A saved unlock (a skipped level) stays even though the level before is unfinished.
	[InlineData("Moves2*1*0*0*0|0", "Daily1 Daily2 Tutorial1 Moves2")]
	public void levelsUnlockInPartyOrderAndTheUnlocksAreSaved(string _record, string _unlocked) {
		DialogTests.bootMenu(() => {
			if (_record.Length > 0) {
				PlayerPrefs.SetString(_record.Split('*')[0], _record);
			}
		});

		LevelData data = Object.FindObjectOfType<LevelData>();

		IEnumerable<Leveldefinition> unlocked = data.levels.Where(l => l.levelSerializeable.isUnlocked);
		Assert.Equal(_unlocked, string.Join(" ", unlocked.Select(l => l.level)));
		foreach (Leveldefinition level in unlocked.Where(l => !l.generated)) {
			Assert.True(new LevelSerializeable(level.level).isUnlocked, level.level);
		}
		Assert.Equal(_unlocked.Contains("Moves"), LevelData.shouldShowDailyParty());
	}

	private static int today() {
		return (DateTime.Now - new DateTime(2014, 1, 1)).Days;
	}

	private static string intervalStart(int _day) {
		return new DateTime(2014, 1, 1).AddDays(_day).ToString("u", CultureInfo.InvariantCulture);
	}

	[Theory]
	// First launch: nothing saved.
	[InlineData(null, null, true, 0, 0)]
	// A new interval whose seed is already current (a restored save) changes nothing.
	[InlineData(0, "-1", false, 0, -1)]
	// An unreadable interval counts from the origin, so the stale seed is replaced.
	[InlineData(-1, "not a date", true, 0, 0)]
	// Within the saved interval a stale seed is kept.
	[InlineData(-1, "0", false, -1, 0)]
	public void theDailySeedChangesOncePerDayInterval(int? _savedSeed, string _savedInterval, bool _changes, int _seed, int _interval) {
		if (_savedSeed.HasValue) {
			PlayerPrefs.SetInt("lastSeed", today() + _savedSeed.Value);
		}
		if (_savedInterval != null) {
			int day;
			PlayerPrefs.SetString("dv", int.TryParse(_savedInterval, out day) ? intervalStart(today() + day) : _savedInterval);
		}
		DailyLevels.seed = -1;
		int changes = 0;
		Action count = () => changes++;
		DailyLevels.dailySeedChanged += count;
		try {
			new GameObject("dailyLevels").AddComponent<DailyLevels>();
			PlayerLoop.Run(1.5f);
		} finally {
			DailyLevels.dailySeedChanged -= count;
		}

		Assert.Equal(_changes ? 1 : 0, changes);
		Assert.Equal(today() + _seed, DailyLevels.seed);
		Assert.Equal(today() + _seed, PlayerPrefs.GetInt("lastSeed"));
		Assert.Equal(intervalStart(today() + _interval), PlayerPrefs.GetString("dv"));
		if (_interval == 0) {
			TimeSpan left = DateTime.Parse(intervalStart(today() + 1), CultureInfo.InvariantCulture) - DateTime.Now;
			Assert.InRange(DailyLevels.timeToNextUpdate.TotalSeconds, left.TotalSeconds - 5, left.TotalSeconds + 5);
		}
	}

	[Fact]
	public void theBackKeyRunsTheNewestCallbackUntilCancelledThenReportsNoneLeft() {
		List<string> calls = new List<string>();
		Action noneLeft = () => calls.Add("none left");
		new GameObject("BackStack").AddComponent<BackStack>();
		BackStack.addCallback(() => calls.Add("first"));
		BackStack.addCallback(() => calls.Add("second"));
		BackStack.outOfCallbacksEvent += noneLeft;
		// The cooldown runs on unscaled time, so it ends while the game is paused.
		Time.timeScale = 0f;
		try {
			pressBack();
			pressBack();
			PlayerLoop.Run(0.6f);
			pressBack();
			BackStack.cancelCurrentCallback();
			PlayerLoop.Run(0.6f);
			pressBack();
			BackStack.cancelCurrentCallback();
			PlayerLoop.Run(0.6f);
			pressBack();
		} finally {
			BackStack.outOfCallbacksEvent -= noneLeft;
		}

		Assert.Equal(new[] { "second", "second", "first", "none left" }, calls);
	}

	private static void pressBack() {
		Input.SimulateKeyPress(KeyCode.Escape);
		PlayerLoop.Step(1f / 60f);
	}
}
