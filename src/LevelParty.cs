/*
 * Groups levels into a party and reports progress over its levels list. It answers whether any
 * level is unlocked, how many are unlocked and finished, the medal total, and whether a challenge
 * type is completed on all levels. Both simulateSelection and setAsSelected raise
 * partySelectedEvent, which LevelPlayData uses to record the selected party.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelParty : MonoBehaviour
{
    public static event Action<LevelParty> partySelectedEvent;

    public string displayName;
    public string fullName;
    public List<string> levelNames;
    public List<LevelName> levelNameData;
    [HideInInspector]
    public int partyOrderNumber;
    [HideInInspector]
    public List<Leveldefinition> levels;

    //data fields.
    [NonSerialized]
    [HideInInspector]
    public PartyPalette palette;
    public int paletteId = -1;

    public bool isUnlocked
    {
        get
        {
            // Returns true as soon as one level is unlocked; an empty list gives false.
            for (int i = levels.Count - 1; i > -1; i--)
            {
                if (levels[i].levelSerializeable.isUnlocked)
                    return true;
            }
            return false;
        }
    }

    public int countUnlockedLevels()
    {
        int count = 0;
        for (int i = levels.Count - 1; i > -1; i--)
        {
            if (levels[i].levelSerializeable.isUnlocked)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Raises the same event as setAsSelected, but for a party passed in rather than this one.
    /// </summary>
    public static void simulateSelection(LevelParty _party)
    {
        if (partySelectedEvent != null)
        {
            partySelectedEvent(_party);
        }
    }

    private bool isChallengeCompleted(ChallengeType _type)
    {
        int completeCount = 0;
        for (int i = levels.Count - 1; i > -1; i--)
        {
            // Levels whose completedChallenges is null count as not completed.
            if (levels[i].levelSerializeable.completedChallenges != null && levels[i].levelSerializeable.completedChallenges.Contains(_type))
                completeCount++;
        }
        // Every level must hold the type. With no levels, the count 0 still meets 0, so the result
        // is true.
        if (completeCount >= levels.Count)
        {
            return true;
        }
        return false;
    }

    public bool isChallengeCompletedFirstAttempt()
    {
        return isChallengeCompleted(ChallengeType.FirstAttempt);
    }
    public bool isChallengeCompletedFinish()
    {
        return isChallengeCompleted(ChallengeType.Finish);
    }

    public bool isChallengeCompletedTime()
    {
        return isChallengeCompleted(ChallengeType.ParTime);
    }

    public bool isChallengeCompletedStars()
    {
        return isChallengeCompleted(ChallengeType.AllCoins);
    }

    public int getEarnedMedalCount()
    {
        int count = 0;
        for (int i = levels.Count - 1; i > -1; i--)
        {
            if (levels[i].levelSerializeable.completedChallenges != null)
                count += levels[i].levelSerializeable.completedChallenges.Count;
        }
        return count;
    }

    public int getCompletedCount()
    {
        int count = 0;
        for (int i = levels.Count - 1; i > -1; i--)
        {
            // A level counts as completed once it has been finished at least once.
            if (levels[i].levelSerializeable.finishedTotal > 0)
                count++;
        }
        return count;
    }

    public void setAsSelected()
    {
        if (partySelectedEvent != null)
        {
            partySelectedEvent(this);
        }
    }
}
