/*
 * Keeps one gear category's assets, which are unlocked, and the selected and viewed asset.
 * OnEnable marks default-available assets unlocked and picks a default selection. sortGear orders
 * gear by gearIds and rebuilds the unlocked and locked lists, which selectNext, selectPrevious and
 * unlockIfExists then use. Saved state is a '^'-separated string holding the selected id followed
 * by unlocked ids. convertSerializationB13ToB15 rewrites the older fixed-width format into that
 * string.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

public class GearCategory : MonoBehaviour 
{
	public const char SERIALIZATION_SEPARATOR_GEAR_ASSET_EXTERNAL = '^';

	// consider as back-end view-lists due to this being a pure point of aggregation
	// use these instead of aggregating via lambda when gettings a full list of unlocked
	// or locked gear in some context
	public List<GearAsset> unlocked { get; private set; }
	/// <summary>
	/// Both lists are rebuilt from gear by sortGear; OnEnable only creates empty ones when missing.
	/// </summary>
	public List<GearAsset> locked { get; private set; }
	
	public GearCategoryType category;
	/// <summary>
	/// Order source for sortGear: gear is rearranged to follow these ids.
	/// </summary>
	public List<int> gearIds;
	public List<GearAsset> gear;
	
	public GearAsset currentSelected;
	public GearAsset currentViewed;
	public GearAsset defaultSelection;
	
	
	/// <summary>
	/// Static, so listeners hear unlocks from every category; selectionUpdatedEvent is per
	/// instance.
	/// </summary>
	public static event Action gearUnlockedEvent;
	public event Action selectionUpdatedEvent;

	private static readonly char[] SEPARATORS = { SERIALIZATION_SEPARATOR_GEAR_ASSET_EXTERNAL };

	void OnEnable()
	{
		if(unlocked == null)
		{
			unlocked = new List<GearAsset>();
		}
		if(locked == null)
		{
			locked = new List<GearAsset>();
		}
		
		// Assets are flagged unlocked here but join the unlocked list only when sortGear rebuilds
		// it.
		List<GearAsset> defaultUnlocks = gear.FindAll(_item => _item != null && _item.isAvailableByDefault);
		int length = defaultUnlocks.Count;
		for(int i = length - 1; i > -1; i--)
		{
			defaultUnlocks[i].isUnlocked = true;
		}

		// The first default-available asset in gear order becomes the default unless one is
		// already assigned.
		if(defaultSelection == null && defaultUnlocks != null && defaultUnlocks.Count > 0)
		{
			defaultSelection = defaultUnlocks[0];
		}

		if(currentSelected == null)
		{
			currentSelected = defaultSelection;
		}
	}
	
	public void selectNext()
	{
        List<GearAsset> unlocked = this.unlocked;
		// FindIndex gives -1 when the selection is not in the unlocked list, so the next index is
		// 0, the first entry. With 3 entries and the selection at 2, the index wraps from 3 to 0.
		// An empty list selects null.
		int indexOfCurrent = unlocked.FindIndex(_item => _item == currentSelected);

		int newIndex = indexOfCurrent + 1;
		if(newIndex >= unlocked.Count) 
			newIndex = 0;

		// emergency brake
		if (unlocked.Count < 1)
			setAsSelected(null);
		else
			setAsSelected(unlocked[newIndex]);
	}
	
	public void selectPrevious()
	{
        List<GearAsset> unlocked = this.unlocked;
		// From index 0, or from -1 when not found, the index goes below zero and wraps to the last
		// entry.
		int indexOfCurrent = unlocked.FindIndex(_item => _item == currentSelected);
		
		int newIndex = indexOfCurrent - 1;
		if(newIndex < 0) 
			newIndex = unlocked.Count - 1;
		
		// emergency brake
		if (unlocked.Count < 1)
			setAsSelected(null);
		else
			setAsSelected(unlocked[newIndex]);
	}
	
	/// <summary>
	/// Viewing and selecting raise the same event, so listeners re-read both fields.
	/// </summary>
	public void setAsViewed(GearAsset _viewed)
	{
		currentViewed = _viewed;
		if(selectionUpdatedEvent != null)
		{
			selectionUpdatedEvent();
		}
	}
	
	public void setAsSelected(GearAsset _selected)
	{
		currentSelected = _selected;
		if(selectionUpdatedEvent != null)
		{
			selectionUpdatedEvent();
		}
	}
	
	
	public void unlockIfExists(GearAsset _asset)
	{
		// Remove returns false for an asset that is not in locked, so nothing changes and no event
		// fires.
		if(locked != null && locked.Remove(_asset))
		{
			_asset.isUnlocked = true;
			unlocked.Add(_asset);
            if (gearUnlockedEvent != null)
            {
                gearUnlockedEvent();
            }
		}
	}
	
	
	[ContextMenu("Sort Lists by prefab name.")]
	void sortByPrefabName()
	{
		// Editor menu action that sorts gear by prefab name and rewrites gearIds to match. Null
		// names sort first. Null assets are skipped, which leaves gearIds shorter than gear.
		int length = gear.Count;
		if(gearIds.Count != length)
		{
			Debug.LogError("ID/GearAsset List Counts don't match! Check for nullrefs, etc.!");
			return;
		}
		
		gear.Sort(GearAsset.comparePrefabName);
		gearIds.Clear();
		
		for (int i = 0; i < length; i++) 
		{
			GearAsset ga = gear[i];
			
			if(ga == null)
			{
				Debug.LogError("Skipping null GearAsset in index " + i);
				continue;
			}
			int id = ga.id;
			
			gearIds.Add(id);
		}
	}
	
	/*
	 * Sorts the gear to same order using gearIds.
	 * @post: gear & gearIds have same length and sorting.
	 */
	public void sortGear()
	{
		// The result has exactly gearIds.Count entries. An id with no matching asset leaves a null
		// slot. Assets whose ids are not listed drop out of gear, and with duplicate ids the first
		// match wins.
		int length = gearIds.Count;
		List<GearAsset> tempSorted = new List<GearAsset>(length);
		for (int i = 0; i < length; i++) 
		{
			int id = gearIds[i];
			
			GearAsset current = gear.Find(_gear => _gear != null && _gear.id == id);
			tempSorted.Add(current);
		}
		
		this.gear = tempSorted;
		unlocked = gear.FindAll(_item => _item != null && _item.isUnlocked);
		locked   = gear.FindAll(_item => _item != null && !_item.isUnlocked);
	}

	// - stores which gear is unlocked
	// - keeps an ordered list of gear, because we may want to replace gear without destroying unlocks
	[System.Obsolete("May not be used in any release since b15", /*throwError*/true)]
	public string serialize()
	{
		string serialized;
		if(currentSelected == null)
		{
			serialized = "000";
		}
		else
		{
			// ToString("000") pads to three digits, so 7 becomes "007".
			serialized = currentSelected.id.ToString("000");
		}
		string serializedActuals = serialized;

		int length = gear.Count;
		for (int i = length - 1; i > -1; i--) 
		{
			GearAsset ga = gear[i];
			if(ga != null && ga.isUnlocked)
			{
				serializedActuals += ga.serialize();
			}
		}
		
		return serializedActuals;
	}

	// backwards compatible with b14
	public string serializeB15()
	{
		// With the selection at id 12 and unlocked assets 3 and 5 at indices 0 and 1, the
		// back-to-front loop gives "12^5^3". With no selection the first field is "0".
		string serialized;
		if(currentSelected == null)
		{
			serialized = "0";
		}
		else
		{
			serialized = currentSelected.id.ToString();
		}
		string serializedActuals = serialized;

		int length = gear.Count;
		for (int i = length - 1; i > -1; i--)
		{
			GearAsset ga = gear[i];
			if(ga != null && ga.isUnlocked)
			{
				serializedActuals += SERIALIZATION_SEPARATOR_GEAR_ASSET_EXTERNAL + ga.serializeB15();
			}
		}

		return serializedActuals;
	}

	public void deserializeB15(string _serialized)
	{
		// int.Parse throws on any empty or non-numeric field. For "12^5^3", field 0 selects id 12,
		// then fields 2 and 1 unlock ids 3 and 5. Ids not found in gear are skipped.
		string[] serialized = _serialized.Split(SEPARATORS);

		int currentSelectedID = int.Parse(serialized[0]);
		// An id that matches nothing, such as "0" written for no selection, falls back to
		// defaultSelection.
		currentSelected = gear.Find(_item => _item != null && _item.id == currentSelectedID);
		if(currentSelected == null)
		{
			currentSelected = defaultSelection;
		}

		int length = serialized.Length;
		for(int i = length - 1; i > 0; i--)
		{
			string store = serialized[i];
			int id = int.Parse(store);
			GearAsset current = gear.Find(_item => _item != null && _item.id == id);
			if(current == null)
			{
				continue;
			}
			current.isUnlocked = true;
			unlocked.Add(current);
		}
	}

	[System.Obsolete("May not be used in any release since b15", /*throwError*/true)]
	public void deserialize(string _serialized)
	{
		if(string.IsNullOrEmpty(_serialized))
		{
			return;
		}
		// Old layout: a 3-digit selected id, then 4-character blocks of a 3-digit id plus one
		// unlock digit.
		int blockLength = GearAsset.SERIALIZATION_BLOCK_LENGTH;
		int idLength = GearAsset.SERIALIZATION_ID_LENGTH;
		// A string of 4 characters or fewer returns with nothing changed.
		if(_serialized.Length <= blockLength)
		{
			return;
		}
		
		int currentSelectedID = int.Parse(_serialized.Substring(0, idLength));
		
		string store;
		int idByteAmount = blockLength - 1;
		
		// assets back-to-front
		string assetSerialized = _serialized.Substring(0 + idLength);
		int length = assetSerialized.Length;
		// Blocks are read from the end. "00510031" gives i=4 for id 3, unlocked, then i=0 for id
		// 5. If the length is not a multiple of 4, the leftover leading characters are never read.
		for (int i = length - blockLength; i > -1; i -= blockLength ) 
		{
			store = assetSerialized.Substring(i, blockLength);
			
			string idString = store.Substring(0, idLength);
			// Substring(3) is the final character of the block, the unlock digit.
			string unlockState = store.Substring(idByteAmount);
			
			int id = int.Parse(idString);
			bool isUnlocked = SerializationHelper.intAsBool(int.Parse(unlockState));
			
			GearAsset asset = gear.Find(_item => _item != null && _item.id == id);

			if(asset == null)
			{
				continue;
			}
			asset.isUnlocked = isUnlocked;
			if(isUnlocked)
			{
				unlocked.Add(asset);
			}
			else
			{
				locked.Add(asset);
			}
		}
		
		currentSelected = gear.Find(_item => _item != null && _item.id == currentSelectedID);
		if(currentSelected == null)
		{
			currentSelected = defaultSelection;
		}
	}

	// methods below implement only the necessary serialization conversion, without;
	// - touching SystemData
	// - taking into consideration unlockable default stuff as in deserializeB15,
	//   because this conversion is used on a category which already had it's defaults taken
	//   into consideration
	// - taking into concern for active/default categorisation
	public string convertSerializationB13ToB15(string _oldFormatSerialized)
	{
		// Returns null for empty input or input of 4 characters or fewer. "012"+"0051"+"0030"
		// becomes "12^5": the locked block for id 3 is skipped.
		if(string.IsNullOrEmpty(_oldFormatSerialized))
		{
			return null;
		}
		int blockLength = GearAsset.SERIALIZATION_BLOCK_LENGTH;
		int idLength = GearAsset.SERIALIZATION_ID_LENGTH;
		if(_oldFormatSerialized.Length <= blockLength)
		{
			return null;
		}
		
		int currentSelectedID = int.Parse(_oldFormatSerialized.Substring(0, idLength));
		
		string store;
		int idByteAmount = blockLength - 1;
		
		// assets back-to-front
		string assetSerialized = _oldFormatSerialized.Substring(0 + idLength);
		int length = assetSerialized.Length;
		string unlockedString = string.Empty;



		for (int i = length - blockLength; i > -1; i -= blockLength )
		{
			store = assetSerialized.Substring(i, blockLength);
			
			string idString = store.Substring(0, idLength);
			int idAsInt = int.Parse(idString);
			
			string unlockState = store.Substring(idByteAmount);			
			bool isUnlocked = SerializationHelper.intAsBool(int.Parse(unlockState));

			if(!isUnlocked)
			{
				continue;
			}
			if(unlockedString.Length != 0)
			{
				unlockedString += SEPARATORS[0];
			}
			// Appending the parsed int drops leading zeros, so "005" is written as 5.
			unlockedString += idAsInt;
		}

		return currentSelectedID.ToString() + SERIALIZATION_SEPARATOR_GEAR_ASSET_EXTERNAL + unlockedString;
	}

}
