/*
 * Static tracker for the current level play. init wires handlers to game, menu, coin, checkpoint,
 * death and selection events. The handlers keep counters for coins, checkpoints, tries and time,
 * plus the last selected, loaded and rewarded level and party. Selecting a level resets the
 * counters and arms a one-time coin count that runs on the next track load. Finishing a track
 * writes best time, tries and medals into the selected level's saved data, and coin totals fall
 * back to the last checkpoint on load and on death.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelPlayData
{
    /// <summary>
    /// Track loads since the last counter reset, added to the level's triesTotal on finish.
    /// </summary>
    public static int newTriesTotal;

    //How many coins in the level. Remains static no mater how many times you persish on level.
    public static int coinsInLevel;

    //How many coins have been collected in the current level play period
    public static int coinsCollected;

    //How many check points have been reached in the current level play period
    public static int checkPointsTriggered;

    public static bool didFinishLevel = false;

    //Time from begining to end of the current level, given in seconds
    public static float playTime;

    public static Leveldefinition lastLoadedLevel { get; private set; }
    public static Leveldefinition lastSelectedLevel { get; private set; }
    public static LevelParty lastSelectedParty { get; private set; }
    public static LevelParty lastUnlockedParty { get; private set; }
    public static LevelParty lastUnlockDisplayedParty { get; private set; }
    public static List<StarChallenge> recentMedals { get; private set; }
    public static Leveldefinition lastRewardedLevel { get; private set; }

    /// <summary>
    /// One-shot callback, run on the next track load and then cleared.
    /// </summary>
    private static System.Action onOneTimeLevelLoaded;
    public static event System.Action levelDataUpdatedEvent;
    public static event System.Action coinsCollectedEvent;
    /// <summary>
    /// Coin count at the last checkpoint, restored on load, on death and on boost-checkpoint
    /// starts.
    /// </summary>
    private static int coinsSavedOnCheckpoint;

    public static void init()
    {
        // Each subscription removes the handler first, so calling init again does not register
        // that handler twice.
        LevelListItem3.levelSelected -= onNewLevel;
        LevelListItem3.levelSelected += onNewLevel;

        Game.trackComplete -= onTrackFinished;
        Game.trackComplete += onTrackFinished;

        // Restarting, exiting, skipping and dying all go through firstAttempUsed.
        Game.trackRestartEvent -= firstAttempUsed;
        Game.trackRestartEvent += firstAttempUsed;
        Game.levelWillExitEvent += firstAttempUsed;

        Coin.pickupEvent -= onCoinPickup;
        Coin.pickupEvent += onCoinPickup;

        Game.trackLoaded -= onTrackLoaded;
        Game.trackLoaded += onTrackLoaded;

        Checkpoint.triggerCheckPointEvent -= onCheckpoint;
        Checkpoint.triggerCheckPointEvent += onCheckpoint;

        MainMenu.enterMenu -= onEnterMenu;
        MainMenu.enterMenu += onEnterMenu;

        DeathCondition.deathConditionTriggered -= onDeath;
        DeathCondition.deathConditionTriggered += onDeath;

        Game.cleanRestartEvent -= cleanCumulativeStats;
        Game.cleanRestartEvent += cleanCumulativeStats;

        Game.gameStarted -= onGameStart;
        Game.gameStarted += onGameStart;

        LevelParty.partySelectedEvent -= trackParty;
        LevelParty.partySelectedEvent += trackParty;

        Leveldefinition.levelUnlockEvent -= onLevelUnlock;
        Leveldefinition.levelUnlockEvent += onLevelUnlock;

        LevelSkip.skipConfirmedEvent -= firstAttempUsed;
        LevelSkip.skipConfirmedEvent += firstAttempUsed;

        LevelPartyCard.unlockEffectsDisplayedEvent -= onPartyUnlockDisplayed;
        LevelPartyCard.unlockEffectsDisplayedEvent += onPartyUnlockDisplayed;
    }

    private static void clearMedals()
    {
        recentMedals = null;
    }

    private static void onGameStart()
    {
        // A restored boost checkpoint keeps the coins saved at that checkpoint; otherwise the
        // count starts at zero.
        if (BoostCheckPoint.isActive)//was restored from boost checkpoint
        {
            coinsCollected = coinsSavedOnCheckpoint;
        }
        else//new game - 0 coins
        {
            coinsCollected = 0;
        }
    }

    private static void onLevelUnlock(Leveldefinition _unlockedLevel)
    {
        LevelParty p = LevelData.findContainingParty(_unlockedLevel);

        if (p != null)
        {
            // Records the party only when exactly one of its levels is unlocked, that is, on the
            // first unlock in that party.
            if (p.countUnlockedLevels() == 1)
            {
                lastUnlockedParty = p;
            }
        }
    }

    private static void onPartyUnlockDisplayed(LevelParty _party)
    {
        lastUnlockDisplayedParty = _party;
    }

    private static void trackParty(LevelParty _party)
    {
        lastSelectedParty = _party;
    }

    private static void onDeath(DeathCondition.DeathStyle _deathStyle)
    {
        //We clear the coins collected counter, but it knows where to level from.
        coinsCollected = coinsSavedOnCheckpoint;
        firstAttempUsed();
    }

    private static void firstAttempUsed()
    {
        // Acts once per level: status 0 becomes 1, the FirstAttempt challenge value is set to
        // match, and the data is saved. Later calls do nothing. A selected level is required.
        if (lastSelectedLevel.levelSerializeable.firstAttemptStatus == 0)
        {
            StarChallenge firstChallenge = lastSelectedLevel.getChallenge(ChallengeType.FirstAttempt);
            if (firstChallenge != null)
            {
                firstChallenge.intValue = 1;
            }
            lastSelectedLevel.levelSerializeable.firstAttemptStatus = 1;
            lastSelectedLevel.levelSerializeable.saveData();
        }
    }

    private static void onEnterMenu()
    {
        lastSelectedLevel.levelSerializeable.saveData();
    }

    private static void onCheckpoint()
    {
        checkPointsTriggered++;
        //Record where we leveld from so we can leve all sorts of funky arrangements
        //of the percisthance of coins.
        coinsSavedOnCheckpoint = coinsCollected;
    }

    public static bool isCurrentLoadedPromoLevel()
    {
        // Matches the loaded level's display name against a fixed phrase, ignoring case.
        return (lastLoadedLevel != null && lastLoadedLevel.displayName.ToLower().Contains("welcome to discorun"));
    }

    private static void onTrackLoaded()
    {
        newTriesTotal++;
        //restore where we leveled threw checkpoints for coins
        coinsCollected = coinsSavedOnCheckpoint;
        clearMedals();
        // The selected level becomes the loaded one only when a track actually loads.
        lastLoadedLevel = lastSelectedLevel;
        // Runs the callback armed by onNewLevel once, so coins are counted only on the first load
        // after a selection.
        if (onOneTimeLevelLoaded != null)
        {
            onOneTimeLevelLoaded();
            onOneTimeLevelLoaded = null;
        }
    }

    private static void onTrackFinished(float _time)
    {
        didFinishLevel = true;
        playTime = _time;

        //Check if bestTime needs to be set, or is new record
        float bestTime = lastSelectedLevel.levelSerializeable.bestTime;
        float newTime = playTime;
        // A stored best time of 0 means none yet. Best 0 with 41.2 stores 41.2, best 41.2 with
        // 39.8 stores 39.8, and a time of 45 leaves 39.8.
        if (Mathf.Approximately(bestTime, 0) || newTime < bestTime)
        {
            lastSelectedLevel.levelSerializeable.bestTime = newTime;
        }
        // Adds the loads counted since the counters were last reset.
        lastSelectedLevel.levelSerializeable.triesTotal += newTriesTotal;
        lastSelectedLevel.levelSerializeable.finishedTotal += 1;
        recentMedals = lastSelectedLevel.checkChallenges();
        lastRewardedLevel = lastSelectedLevel;

        // Listeners run before saveData and see the updated values in memory.
        if (levelDataUpdatedEvent != null)
        {
            levelDataUpdatedEvent();
        }
        lastSelectedLevel.levelSerializeable.saveData();
    }

    private static void onCoinPickup()
    {
        coinsCollected++;
        // Fires only on the pickup that makes the count equal the total, for example the 20th of
        // 20.
        if (coinsInLevel == coinsCollected)
        {
            if (coinsCollectedEvent != null)
            {
                coinsCollectedEvent();
            }
        }
    }

    private static void cleanCumulativeStats()
    {
        didFinishLevel = false;
        newTriesTotal = 0;
        coinsCollected = 0;
        coinsSavedOnCheckpoint = 0;
        checkPointsTriggered = 0;
        playTime = 0f;
    }

    private static void onNewLevel(Leveldefinition _levelDefinition)
    {
        lastSelectedLevel = _levelDefinition;
        cleanCumulativeStats();
        // Copies the definition's coinCount; a value of 0 is replaced by a scene count on the next
        // track load.
        coinsInLevel = lastSelectedLevel.coinCount;
        onOneTimeLevelLoaded = countCoinsOnLevelLoad;
    }

    private static void countCoinsOnLevelLoad()
    {
        // Counts the Coin objects present after the track loads, but only when the definition gave
        // 0.
        if (coinsInLevel == 0)
        {
            Coin[] coins = UnityEngine.Object.FindObjectsOfType<Coin>();
            coinsInLevel = coins.Length;
        }
    }

    public static int getPlayTimeInMilliseconds()
    {
        // Rounds up, so 0.0014 seconds gives 1.4 and is reported as 2.
        return Mathf.CeilToInt(playTime * 1000);
    }
}
