/*
 * Holds the gear sets, stores which ones are unlocked, and cycles through the sets that can be
 * shown. load restores the unlocked flags from PlayerPrefs and builds availableSets from sets that
 * are unlocked or not version-locked, starting the view at the first of them. setAsViewed and
 * setAsWorn split a set into its head, face and ball items and pass them to the three inventory
 * categories. Unlocking saves at once, and the group also saves on focus loss and quit.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class GearSetGroup : MonoBehaviour 
{
	const string KEY_UNLOCKED_SETS = "GearSets";
	const char SEPARATOR = '#';
	
	static readonly char[] SEPARATORS = new char[]{SEPARATOR};
	
	public List<GearSet> sets;
	
	public List<GearSet> availableSets;

	public GearSet currentViewed;

	static Version cachedCurrentReleaseVersion;
	
	public void unlock (GearSet _set)
	{
		_set.isUnlocked = true;
		save();
	}
	
	public void setAsWorn(GearSet _set)
	{
		// Find returns the first match or null, so a set without an item of some type passes null
		// for that category.
		GearAsset headWear = _set.assetsToUnlock.Find(GearAsset.isHeadWear);
		GearAsset faceWear = _set.assetsToUnlock.Find(GearAsset.isFaceWear);
		GearAsset ballWear = _set.assetsToUnlock.Find(GearAsset.isBallWear);
		
		GearInventory.Instance.head.unlockIfExists(headWear);
		GearInventory.Instance.face.unlockIfExists(faceWear);
		GearInventory.Instance.ball.unlockIfExists(ballWear);
		
		GearInventory.Instance.head.setAsSelected(headWear);
		GearInventory.Instance.face.setAsSelected(faceWear);
		GearInventory.Instance.ball.setAsSelected(ballWear);
	}

	public void setAsViewed(GearSet _viewed)
	{
		currentViewed = _viewed;

		GearAsset headWear = null;
		GearAsset faceWear = null;
		GearAsset ballWear = null;

		if(_viewed == null)
		{
			// currentViewed is null if current version is too old and this set is suppose to display in the next version.
		}
		else
		{
			headWear = _viewed.assetsToUnlock.Find(GearAsset.isHeadWear);
			faceWear = _viewed.assetsToUnlock.Find(GearAsset.isFaceWear);
			ballWear = _viewed.assetsToUnlock.Find(GearAsset.isBallWear);
		}

		GearInventory.Instance.head.setAsViewed(headWear);
		GearInventory.Instance.face.setAsViewed(faceWear);
		GearInventory.Instance.ball.setAsViewed(ballWear);
	}
	
	public void viewNextSet()
	{
		List<GearSet> substituteList = availableSets;
		// FindIndex gives -1 when currentViewed is not in the list, so the increment starts at
		// index 0.
		int currentIndex = substituteList.FindIndex(
			delegate(GearSet _item) 
			{ 
				if(_item == currentViewed)
				{
					return true;
				}
				
				return false;
			}
		);
		
		currentIndex ++;
		
		// Wraps around, so with 3 sets the step from index 2 goes to 0.
		if(currentIndex >= substituteList.Count)
		{
			currentIndex = 0;
		}

		// The count is checked after wrapping, so an empty list shows nothing instead of indexing.
		if(substituteList.Count < 1)
		{
			setAsViewed(null);
		}
		else
		{
			setAsViewed(substituteList[currentIndex]);
		}
	}
	
	public void viewPreviousSet()
	{
		List<GearSet> substituteList = availableSets;
		int currentIndex = substituteList.FindIndex(
			delegate(GearSet _item) 
			{ 
				if(_item == currentViewed)
				{
					return true;
				}
				
				return false;
			}
		);
		
		currentIndex --;
		
		// From index 0, or from -2 when the current set is not found, this wraps to the last set.
		if(currentIndex < 0)
		{
			currentIndex = substituteList.Count - 1;
		}

		if(substituteList.Count < 1)
		{
			setAsViewed(null);
		}
		else
		{
			setAsViewed(substituteList[currentIndex]);
		}
	}
	
	public void save()
	{
		int totalSets = sets.Count;
		GearSet set;
		
		string result = string.Empty;
		
		// Ids are written last-to-first, so with ids a, b, c where a and c are unlocked the stored
		// string is "c#a".
		for(int i = totalSets-1; i > -1; i--)
		{
			set = sets[i];
			
			if(set.isUnlocked)
			{
				result += set.id;

				if(i != 0)
				{
					result += SEPARATOR;
				}
			}
		}
		
		PlayerPrefs.SetString(KEY_UNLOCKED_SETS, result);
	}
	
	public void load ()
	{
		string savedData = PlayerPrefs.GetString(KEY_UNLOCKED_SETS);
		
		string[] unlockedSetStrings = savedData.Split(SEPARATORS);
		
		if(unlockedSetStrings.Length > 0)
		{
			List<string> unlockedSetList = new List<string>(unlockedSetStrings);

			int totalSets = sets.Count;
			GearSet set;

			for(int i = totalSets-1; i > -1; i--)
			{
				set = sets[i];
				
				// Only sets true; a set already flagged unlocked stays unlocked whatever the
				// stored string holds.
				if(unlockedSetList.Contains(set.id))
				{
					set.isUnlocked = true;
				}
			}
		}

		// The version is cached before FindAll, because the static filter below reads it instead
		// of taking a parameter.
		cachedCurrentReleaseVersion = VersionDataObject.getVersionWithoutBuild();
		
		availableSets = sets.FindAll(isSetAvailableForDisplay);

		if(availableSets.Count == 0)
		{
			currentViewed = null;
		}
		else
		{
			currentViewed = availableSets[0];
		}
	}

	static bool isSetAvailableForDisplay(GearSet _set)
	{
		if(_set.isUnlocked)
		{
			return true;
		}

		// optimization for different thread call
		// cache value of cachedCurrentReleaseVersion instead of calling ReleaseNoteManager.Instance.currentVersion
		// also takes care of releaseNoteManager destroyed within seconds after quitting application.
		if(!_set.isVersionLocked(cachedCurrentReleaseVersion))
		{
			return true;
		}
		
		return false;
	}
	
	void OnApplicationFocus(bool _isFocused)
	{
		if(_isFocused == false)
		{
			save();
		}
	}
	
	void OnApplicationQuit()
	{
		save();
	}
}
