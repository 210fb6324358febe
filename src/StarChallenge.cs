/*
 * One star challenge: its type, a completion flag and an optional parameter. Leveldefinition reads
 * floatValue as the par time and intValue as the first-attempt status.
 */
using UnityEngine;
using System;

[Serializable]
public class StarChallenge
{
	public ChallengeType type;
	public bool isCompleted;
	public float floatValue;
	public int intValue;

	public StarChallenge( ChallengeType _type)
	{
		type = _type;
	}

	public StarChallenge( ChallengeType _type, float _floatValue)
	{
		type = _type;
		floatValue = _floatValue;
	}

	public StarChallenge( ChallengeType _type, int _intValue)
	{
		type = _type;
		intValue = _intValue;
	}
}
