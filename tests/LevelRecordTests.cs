/*
 * Checks the per-level save record kept in PlayerPrefs: the exact string it stores and how it
 * reads back, how a failed first try affects the first-attempt status, and deletion. Each test
 * gets a new data path and cleared PlayerPrefs from the constructor, so no record carries over
 * between tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("in-process")]
public class LevelRecordTests {
	public LevelRecordTests() {
		Application.persistentDataPath = Session.newDataPath();
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void aSavedRecordReadsBackWithItsMedalsAndFirstAttempt() {
		LevelSerializeable record = new LevelSerializeable("Level1");
		record.isUnlocked = true;
		record.triesTotal = 3;
		record.finishedTotal = 1;
		record.bestTime = 12.5f;
		record.firstAttemptStatus = 2;
		record.markChallengeFinished(ChallengeType.Finish);
		record.markChallengeFinished(ChallengeType.ParTime);
		// Finish is marked a second time, yet the loaded list holds it only once.
		record.markChallengeFinished(ChallengeType.Finish);
		record.saveData();

		// Pins the exact stored text, so any change to the record format fails here.
		Assert.Equal("Level1*1*3*1*12.5*0*2|2", PlayerPrefs.GetString("Level1"));
		LevelSerializeable loaded = new LevelSerializeable("Level1");
		Assert.True(loaded.isUnlocked);
		Assert.Equal(3, loaded.triesTotal);
		Assert.Equal(12.5f, loaded.bestTime);
		Assert.Equal(new List<ChallengeType> { ChallengeType.Finish, ChallengeType.ParTime }, loaded.completedChallenges);
		Assert.Equal(2, loaded.firstAttemptStatus);
	}

	[Fact]
	public void aFailedFirstTryEarnsNoMedalAndUsesUpTheFirstAttempt() {
		Leveldefinition level = new Leveldefinition("Level3", null);
		level.levelSerializeable = new LevelSerializeable("Level3");
		level.challenges.Add(new StarChallenge(ChallengeType.FirstAttempt, 0));
		LevelPlayData.didFinishLevel = false;
		LevelPlayData.newTriesTotal = 1;
		LevelPlayData.coinsInLevel = 8;
		LevelPlayData.coinsCollected = 0;
		Game.exitLevelAction = Game.showNag;

		// checkChallenges gives null when no medal is earned.
		Assert.Null(level.checkChallenges());
		Assert.Empty(level.levelSerializeable.completedChallenges);
		Assert.Equal(1, level.levelSerializeable.firstAttemptStatus);
		// These statics outlive the test instance, so two of the counters set above are put back
		// to zero.
		LevelPlayData.newTriesTotal = LevelPlayData.coinsInLevel = 0;
	}

	[Fact]
	public void clearingARecordDeletesItsSave() {
		LevelSerializeable record = new LevelSerializeable("Level2");
		record.isUnlocked = true;
		record.saveData();
		record.clear();

		// clear removes the key itself, so a new record of that name starts locked.
		Assert.False(PlayerPrefs.HasKey("Level2"));
		Assert.False(new LevelSerializeable("Level2").isUnlocked);
	}
}
