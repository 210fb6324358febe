/*
 * Keeps the player's unlocked and locked gear for three categories (head, face, ball) in one
 * persistent object and saves it to PlayerPrefs. initialize() creates the object from a Resources
 * prefab, and initCoroutine then builds each category and calls loadFromPrefabs. loadFromPrefabs
 * fills the category gear lists, restores the saved state, sorts the lists and loads the gear
 * sets. Only then does it set isInitialized and raise initializationCompleteEvent, which the
 * display components wait for. save() writes nothing until isInitialized is set, so a focus loss
 * during loading leaves the stored data as it was.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GearInventory : MonoBehaviour
{
	/// <summary>
	/// Resources paths below are relative to a Resources folder, so Resources.LoadAll takes the
	/// short subfolder names such as "Hats/".
	/// </summary>
	private const string GEAR_ROOT = "/+SLAM/Accessories/Resources/";
const string PREFAB_DIRECTORY_IN_ASSETS = "Assets/+SLAM/Accessories/Resources/";
const string BALL_PREFAB_DIRECTORY_IN_ASSETS = "Assets/+SLAM/Accessories/Resources/BodyPrefabs/";


public const string PATH_HEAD_PREFABS = "Hats/";
public const string PATH_FACE_PREFABS = "Glasses/";
public const string PATH_BALL_PREFABS = "BodyPrefabs/";
public const string PATH_BALL_MATERIALS = "BodyMaterials";

/// <summary>
/// The three category fields are filled at runtime by initCoroutine, not by serialization, and stay
/// null until then.
/// </summary>
[NonSerialized]public GearCategory head;
[NonSerialized]public GearCategory face;
[NonSerialized]public GearCategory ball;

public GearSetGroup sets;

/// <summary>
/// Serialized, so the counter continues from the value stored in the prefab.
/// </summary>
public int lastAssignedId = 0;

public static GearInventory Instance {get;private set;}

	public static event Action initializationCompleteEvent;

	public static bool isInitialized {get;private set;}

public const char SERIALIZATION_SEPARATOR = ';';
public const string SERIALIZATION_KEY = "GearInventory";

/// <summary>
/// Sums the locked counts of all three categories, for example 4 + 2 + 5 gives 11.
/// </summary>
public int getItemsLeft()
{
	int headItemsLeft = head.locked.Count;
	int ballItemsLeft = ball.locked.Count;
	int faceItemsLeft = face.locked.Count;
	return headItemsLeft + ballItemsLeft + faceItemsLeft;
}

public string getGearCountText()
{
	int totalUnlockedHead = head.unlocked.Count;
	int totalUnlockedBall = ball.unlocked.Count;
	int totalUnlockedFace = face.unlocked.Count;

	int totalGearHead = head.gear.Count;
	int totalGearBall = ball.gear.Count;
	int totalGearFace = face.gear.Count;

	const int DEFAULT_ITEM_COUNT = 3;
	// The same 3 is taken from both totals, so unlocked 5+4+3 = 12 out of 10+10+10 = 30 reads
	// "9/27".
	int totalUnlocked = totalUnlockedHead + totalUnlockedBall + totalUnlockedFace - DEFAULT_ITEM_COUNT;
	int totalGear = totalGearHead + totalGearBall + totalGearFace - DEFAULT_ITEM_COUNT;

	return totalUnlocked + "/" + totalGear;
}

public void Unlock(GearAsset _asset)
{
	// Only the three known category types are handled; an asset of any other type is ignored.
	switch(_asset.gearType)
	{
		case GearCategoryType.HeadWear :
			head.unlockIfExists(_asset);
			break;
		case GearCategoryType.BallWear :
			ball.unlockIfExists(_asset);
			break;
		case GearCategoryType.FaceWear :
			face.unlockIfExists(_asset);
		break;
	}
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

	/// <summary>
	/// Repeated calls do nothing once Instance is set, so only one inventory object exists.
	/// </summary>
	public static void initialize()
	{
		if (Instance != null)
		{
			return;
		}

		GameObject inventoryPrefab = (GameObject)Instantiate(Resources.Load("GearInventory"));
		// Kept across scene loads so the inventory and its save-on-quit handlers persist.
		DontDestroyOnLoad(inventoryPrefab);

		Instance = inventoryPrefab.GetComponent<GearInventory>();
		Instance.StartCoroutine(Instance.initCoroutine());
	}

	IEnumerator initCoroutine()
	{
		// Yields one frame before each category is created, which spreads the prefab loading over
		// several frames.
		yield return null;
		
		GameObject gearInventoryHPrefab = (GameObject)Instantiate(Resources.Load("GearInventoryHead"));
		head = gearInventoryHPrefab.GetComponent<GearCategory>();
		
		yield return null;
		
		GameObject gearInventoryBPrefab = (GameObject)Instantiate(Resources.Load("GearInventoryBall"));
		ball = gearInventoryBPrefab.GetComponent<GearCategory>();
		
		yield return null;
		
		GameObject gearInventoryFPrefab = (GameObject)Instantiate(Resources.Load("GearInventoryFace"));
		face = gearInventoryFPrefab.GetComponent<GearCategory>();
		
		yield return null;

		loadFromPrefabs();

		// isInitialized is set only after loading finishes, because subscribers read the category
		// lists as soon as the event fires.
		isInitialized = true;

		if (initializationCompleteEvent != null)
		{
			initializationCompleteEvent();		
		}
	}


public static void debugUnlockAllAssets()
{
	Instance.unlockAll();
}

public void unlockAll()
{
	// ToArray iterates a copy, so the locked lists can change while their items are unlocked
	// without breaking the loop.
	unlockItems(face.locked.ToArray());
	unlockItems(ball.locked.ToArray());
	unlockItems(head.locked.ToArray());
	save();
}

public void unlockItems(GearAsset[] assets)
{
	foreach(GearAsset gear in assets)
	{
		Unlock(gear);
	}
}

private static readonly char[] SEPARATORS = new char[] {SERIALIZATION_SEPARATOR};

public int nextId()
{
	// Pre-increment, so the first id handed out from the default 0 is 1.
	lastAssignedId++;
	return lastAssignedId;
}

public void loadFromPrefabs()
{
	GameObject[] hats = Resources.LoadAll<GameObject>(PATH_HEAD_PREFABS);
	GameObject[] faces = Resources.LoadAll<GameObject>(PATH_FACE_PREFABS);
	GameObject[] balls = Resources.LoadAll<GameObject>(PATH_BALL_PREFABS);

	GameObject gearPrefab;
	GearAsset gear;

	// The Contains check stops a prefab already in a category's list from being added twice.
	for(int i = hats.Length - 1 ;i > -1; i-- )
	{
		
		gearPrefab = hats[i];
		gear = gearPrefab.GetComponent<GearAsset>();
		
		if(gear != null)
		{
			if(!head.gear.Contains(gear))
			{
				head.gear.Add(gear);	
			}
		}
	}
	
	for(int i = faces.Length - 1 ; i > -1; i-- )
	{
		gearPrefab = faces[i];
		gear = gearPrefab.GetComponent<GearAsset>();
		
		if(gear != null)
		{
			if(!face.gear.Contains(gear))
			{
				face.gear.Add(gear);	
			}
		}
	}
	
	for(int i = balls.Length - 1 ; i > -1; i-- )
	{
		gearPrefab = balls[i];
		gear = gearPrefab.GetComponent<GearAsset>();
		
		if(gear != null)
		{
			if(!ball.gear.Contains(gear))
			{
				ball.gear.Add(gear);	
			}
		}
	}
	
	// Saved state is restored after the lists are filled and before they are sorted.
	load();
	
	head.sortGear();
	face.sortGear();
	ball.sortGear();

	sets.load();
}

public void load()
{	
	string saveData = PlayerPrefs.GetString(SERIALIZATION_KEY);
	
	if(string.IsNullOrEmpty(saveData))
	{
		// First time launch, no gear data saved.
		return;
	}
	
	string[] saveDatas = saveData.Split(SEPARATORS);
	
	// save writes four fields (three categories plus a build number), so exactly three fields
	// marks the older format; load never reads the fourth field.
	if(saveDatas.Length == 3)
	{
		// Convert from B13 version to B15 version of serialization
		string[] converted = new string[saveDatas.Length];

		converted[0] = head.convertSerializationB13ToB15(saveDatas[0]);
		converted[1] = face.convertSerializationB13ToB15(saveDatas[1]);
		converted[2] = ball.convertSerializationB13ToB15(saveDatas[2]);

		saveDatas[0] = converted[0];
		saveDatas[1] = converted[1];
		saveDatas[2] = converted[2];
	}

	string headSerial = saveDatas[0];
	string faceSerial = saveDatas[1];
	string ballSerial = saveDatas[2];
	
	head.deserializeB15(headSerial);
	face.deserializeB15(faceSerial);
	ball.deserializeB15(ballSerial);
}

public void save()
{
	// Before load has restored the saved gear there is nothing of the player's to write.
	if(!isInitialized)
	{
		return;
	}
	// The field order is head, face, ball, which load reads back by index 0, 1, 2.
	string result = head.serializeB15() + SERIALIZATION_SEPARATOR + face.serializeB15() + SERIALIZATION_SEPARATOR + ball.serializeB15();
	
	// data B20: a number that indicates the release version this gear was saved at
	result +=  SERIALIZATION_SEPARATOR + VersionDataObject.getBuildNumber();
	PlayerPrefs.SetString(SERIALIZATION_KEY,result);
	
	PlayerPrefs.Save();
}

}
