/*
 * Serializable data for a purchasable set of gear items, with an optional version after which a
 * still-locked set stops being offered.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[Serializable]
public class GearSet
{
	public string id = "0";
	public string displayName = "Set X";
	
	public int[] idsToUnlock;
	
	public List<GearAsset> assetsToUnlock;
	
	public int coinCost = 15;

	public string lockAfterVersion;

	public bool isUnlocked = false;

	/// <summary>
	/// True only when the current version is strictly greater, so lock "1.2" hides the set in 1.3
	/// but not in 1.2. An empty value never locks, and a malformed one makes the Version
	/// constructor throw.
	/// </summary>
	public bool isVersionLocked(Version _currentVersionWithoutBuild)
	{
		if(string.IsNullOrEmpty(lockAfterVersion))
		{
			return false;
		}

		Version lockVersion = new Version(lockAfterVersion);

		if(_currentVersionWithoutBuild > lockVersion)
		{
			return true;
		}

		return false;
	}
}
