/*
 * Keeps one level's progress (unlock flag, try and finish counts, best time, completed challenge
 * types and first-attempt status) and stores it in PlayerPrefs as one delimited string keyed by
 * the prefab name. The constructor loads any stored string right away. Changes made through the
 * fields or markChallengeFinished stay in memory until saveData writes them. clear deletes the key
 * and resets the fields. serialize and deserializeValuesToMembers have to agree on field order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSerializeable 
{
	/// <summary>
	/// The first separator splits the fixed fields and challenge entries; the second marks off the
	/// trailing first-attempt status.
	/// </summary>
	private const char DESERIALIZE_SEPARATOR = '*';
	private const char DESERIALIZE_SEPARATOR2 = '|';

	private string prefabName;
	public bool isUnlocked;
	public int triesTotal;
	public int finishedTotal;
	public float bestTime;
	public int firstAttemptStatus;
	public List<ChallengeType> completedChallenges;

	/// <summary>
	/// Loads stored progress at once; with a null or empty name it logs an error and keeps the
	/// defaults.
	/// </summary>
	public LevelSerializeable( string _prefabName)
	{
		prefabName = _prefabName;
		completedChallenges = new List<ChallengeType>(3);
		deserializeSelf(null);
	}

	private static readonly string SERIALIZE_SEPARATOR = DESERIALIZE_SEPARATOR.ToString();
	private static readonly string SERIALIZE_SEPARATOR2 = DESERIALIZE_SEPARATOR2.ToString();

	/// <summary>
	/// A type already present is skipped, so each type appears at most once; nothing is saved here.
	/// </summary>
	public void markChallengeFinished( ChallengeType _finishedType)
	{
		if( completedChallenges.Contains( _finishedType) == false)
		{
			completedChallenges.Add( _finishedType);
		}
	}
	
	/// <summary>
	/// A non-null _alt becomes the key only when no prefab name is set; a missing or empty stored
	/// string leaves every member unchanged.
	/// </summary>
	public void deserializeSelf( string _alt = null) //for initial startup
	{
		if( string.IsNullOrEmpty( prefabName) && _alt == null)
		{
			Debug.LogError( "Unexpected error during Leveldefinition deserialization!");
			return;
		}
		
		if( string.IsNullOrEmpty( prefabName) && _alt != null)
		{
			prefabName = _alt;
		}
		
		string serialized = PlayerPrefs.GetString( prefabName, null);
		
		if( string.IsNullOrEmpty( serialized) == false)
		{
			deserializeValuesToMembers( serialized);
		}
	}
	
	public void saveData() //manual
	{
		string serialized = serialize();
		PlayerPrefs.SetString( prefabName, serialized );
	}

	/// <summary>
	/// Produces name*unlocked*tries*finished*bestTime, then one *entry per completed challenge as
	/// its integer, then |firstAttemptStatus.
	/// </summary>
	private string serialize()
	{
		string serializedString = prefabName;
		serializedString += SERIALIZE_SEPARATOR + SerializationHelper.boolAsInt( isUnlocked);
		serializedString += SERIALIZE_SEPARATOR + triesTotal;
		serializedString += SERIALIZE_SEPARATOR + finishedTotal;
		serializedString += SERIALIZE_SEPARATOR + bestTime;
		foreach( ChallengeType current in completedChallenges)
		{
			serializedString += SERIALIZE_SEPARATOR + (int)current;
		}

		serializedString += SERIALIZE_SEPARATOR2 + firstAttemptStatus;

		return serializedString;
	}

	/// <summary>
	/// Deleting the key means a later deserializeSelf finds nothing and keeps these reset values.
	/// </summary>
	public void clear()
	{
		PlayerPrefs.DeleteKey( prefabName);

		isUnlocked = false;
		triesTotal = 0;
		finishedTotal = 0;
		bestTime = 0;
		firstAttemptStatus = 0;
		if( completedChallenges != null)
		{
			completedChallenges.Clear();
		}
	}

	/// <summary>
	/// For "L1*1*3*2*45.5|2", splitting on | gives the field part and "2", which becomes
	/// firstAttemptStatus; the field part has five entries, so the challenge loop adds nothing.
	/// Index 0 overwrites prefabName with the stored name. Entries from index 5 on are parsed as
	/// challenge types with duplicates dropped, and the list replaces completedChallenges only at
	/// the end. A string without | leaves firstAttemptStatus untouched.
	/// </summary>
	private void deserializeValuesToMembers(string _serialized)
	{
		string[] splits = _serialized.Split(DESERIALIZE_SEPARATOR2);
		string[] fields = splits[0].Split( DESERIALIZE_SEPARATOR);
		int totalCount = fields.Length;
		prefabName = fields[0];
		isUnlocked = SerializationHelper.intAsBool( int.Parse( fields[1]));
		triesTotal = int.Parse( fields[2]);
		finishedTotal = int.Parse( fields[3]);
		bestTime  = float.Parse( fields[4]);
		
		string current;
		int completedStartIndex = 5;
		List<ChallengeType> tempList = new List<ChallengeType>(3);
		for( ; completedStartIndex < totalCount; completedStartIndex++)
		{
			current = fields[completedStartIndex];
			int currentResult = int.Parse( current);
			ChallengeType resultType = (ChallengeType)currentResult;
			if( tempList.Contains( resultType) == false)
			{
				tempList.Add( resultType);
			}
		}

		if(splits.Length > 1)
		{
			firstAttemptStatus = int.Parse( splits[1]);
		}

		completedChallenges = tempList;
	}
}
