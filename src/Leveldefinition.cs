/*
 * Describes one level: its name, description and display data, its LevelSerializeable progress
 * record and its list of star challenges. After a run, checkChallenges reads the static
 * LevelPlayData results and marks newly met challenges. It records them in the progress record and
 * unlocks and saves the next level. It sets Game.exitLevelAction to choose the screen shown on
 * leaving, and adds the new stars to StarWallet. The static nameMatches helpers build predicates
 * for finding definitions by level name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Leveldefinition 
{
    /// <summary>
    /// Raised once, with the newly unlocked level, when finishing this level unlocks the next one
    /// for the first time.
    /// </summary>
    public static event Action<Leveldefinition> levelUnlockEvent;

	public LevelGroup group;
	public string level;
	public string description;
	public LevelSerializeable levelSerializeable; //contains member/value pairs expected from serialization, static data values
	public List<StarChallenge> challenges;

	public string displayName = null;
	public int trackNumber;
	public int partyNumber;
	public string trackInPartyTitle; //text
	public int coinCount;
	public bool generated = false;

	public Leveldefinition( string _levelName, string _description)
	{
		level = _levelName;
		description = _description;
		if( description == null)
		{
			description = string.Empty;
		}

		initializeDefaultChallenges();
	}

	/// <summary>
	/// Walks the list from the last entry down and skips null or already completed challenges. This
	/// level's own progress record is only changed in memory here; saveData is called only for the
	/// next level.
	/// </summary>
	public List<StarChallenge> checkChallenges() //return null for no news
	{
		List<StarChallenge> newChallenges = new List<StarChallenge>(3);
		for( int index = (challenges.Count -1); index > -1; index--)
		{
			StarChallenge current = challenges[index];
			if( current == null || current.isCompleted)
			{
				continue;
			}

			switch( current.type)
			{
				case ChallengeType.Finish: //always index 0
				{
					if( LevelPlayData.didFinishLevel)
					{
						current.isCompleted = true;
						levelSerializeable.markChallengeFinished( ChallengeType.Finish);
						newChallenges.Add( current);

						// The next level is looked up from LevelPlayData.lastSelectedLevel, not
						// from this definition.
						Leveldefinition nextLevel = LevelData.findNextLevel( LevelPlayData.lastSelectedLevel);
						if( nextLevel != null && nextLevel.levelSerializeable.isUnlocked == false)
						{
							nextLevel.levelSerializeable.isUnlocked = true;
							nextLevel.levelSerializeable.saveData();

							if( levelUnlockEvent != null)
							{
								levelUnlockEvent(nextLevel);
							}

							//check if this is last in the first party, then setup a quick way to unlock a party piece reward when returning to menu
							if( LevelPlayData.lastLoadedLevel.partyNumber == 1)
							{
								FirstTimeReward.nextReward = LevelPlayData.lastLoadedLevel.trackNumber;

								FirstTimeReward.onContinueAction = new System.Action( Game.Instance.returnToMenu);
								Game.exitLevelAction = new System.Action( FirstTimeReward.show);
							}
						}
					}
					break;
				}

				case ChallengeType.AllCoins:
				{
					if( LevelPlayData.coinsCollected >= LevelPlayData.coinsInLevel)
					{
						current.isCompleted = true;
						levelSerializeable.markChallengeFinished( ChallengeType.AllCoins);
						newChallenges.Add( current);
					}
					break;
				}

				// bestTime is read from the stored record, so it reflects whatever value it holds
				// when this runs; with par 60, a best of 45.5 completes it.
				case ChallengeType.ParTime:
				{
					// A best time of 0 means the level was never finished.
					if( levelSerializeable.bestTime > 0 && levelSerializeable.bestTime <= current.floatValue)
					{
						current.isCompleted = true;
						levelSerializeable.markChallengeFinished( ChallengeType.ParTime);
						newChallenges.Add( current);
					}
					break;
				}

				// Evaluated only while firstAttemptStatus is 0. A finished run with newTriesTotal
				// of 1 stores 2 and earns the star; any other run stores 1. Either way the status
				// becomes non-zero, so later calls skip this challenge.
				case ChallengeType.FirstAttempt:
				{
					if(levelSerializeable.firstAttemptStatus == 0 && !current.isCompleted)
					{
						if(LevelPlayData.newTriesTotal == 1 && LevelPlayData.didFinishLevel)
						{
							current.isCompleted = true;
							current.intValue = 2;
							levelSerializeable.markChallengeFinished(ChallengeType.FirstAttempt);
							newChallenges.Add(current);
						}
						else
						{
							current.intValue = 1;
						}
						levelSerializeable.firstAttemptStatus = current.intValue;
					}
					break;
				}
			}
		}

		// Delegate equality compares target and method, so a new Action for the same static method
		// equals the stored one. Unless the exit action already shows the nag or the first-time
		// reward, leaving the level shows RandomGearView and then returns to the menu. This runs
		// even when no challenge was newly met.
		if( Game.exitLevelAction != new System.Action( Game.showNag) &&
			Game.exitLevelAction != new System.Action( FirstTimeReward.show))
		{
			RandomGearView.onContinueAction = new System.Action(Game.Instance.returnToMenu); //special case where we just got the last star for same level - but not for next level
			Game.exitLevelAction = new System.Action(RandomGearView.show);
		}
		// Adding to StarWallet.currentAvailable saves the total and raises its change event.
		int newCount = newChallenges.Count;
		if( newCount > 0)
		{
			StarWallet.currentAvailable += newCount;
			return newChallenges;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Returns the first challenge of the given type, or null when there is none or the list is
	/// null.
	/// </summary>
	public StarChallenge getChallenge( ChallengeType _t)
	{
		StarChallenge check = null;
		if( challenges != null)
		{
			for( int index = 0; index < challenges.Count; index++)
			{
				if( challenges[index].type == _t)
				{
					check = challenges[index];
					break;
				}
			}
		}
		return check;
	}
	
	/// <summary>
	/// Virtual so subclasses can supply other challenges; the default set has no FirstAttempt
	/// entry.
	/// </summary>
	public virtual void initializeDefaultChallenges()
	{
		challenges = new List<StarChallenge>(3);
		
		challenges.Add( new StarChallenge( ChallengeType.Finish));
		challenges.Add( new StarChallenge( ChallengeType.AllCoins));
		challenges.Add( new StarChallenge( ChallengeType.ParTime, 60f)); //60s time
	}
	
	/// <summary>
	/// Matches on exact, case-sensitive string equality of the level field, for use with List.Find
	/// and similar.
	/// </summary>
	public static Predicate<Leveldefinition> nameMatches( string _lookupName)
	{
		Predicate<Leveldefinition> match = new Predicate<Leveldefinition>( (_definition) =>
		                                                                  {
			if( _definition.level == _lookupName)
			{
				return true;
			}
			return false;
		} 
		);
		return match;
	}

	public static Predicate<LevelDefinitionGenerated> nameMatchesGenerated( string _lookupName)
	{
		Predicate<LevelDefinitionGenerated> match = new Predicate<LevelDefinitionGenerated>( (LevelDefinitionGenerated _definition) =>
		{
			if( _definition.level == _lookupName)
			{
				return true;
			}
			return false;
		} 
		);
		return match;
	}
}
