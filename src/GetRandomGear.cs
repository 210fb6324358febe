/*
 * Picks gear to give away, either from an hourly rotation or at random from locked items.
 * Initialize copies and shuffles each category's full gear list and must run after the inventory
 * has loaded. getRandom first tries an elevated pick, which succeeds one time in three and takes
 * the current hour's item from a random category. If that finds nothing, or finds an item already
 * unlocked, it picks uniformly from all locked items. It returns null when nothing is locked.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class GetRandomGear : MonoBehaviour 
{
	/// <summary>
	/// Unix epoch; whole hours since it choose the rotating item.
	/// </summary>
	static DateTime reference = new DateTime(1970,1,1,0,0,0);
	public static TimeSpan sinceReference;

	public static List<GearAsset> randomBallList;
	public static List<GearAsset> randomHeadList;
	public static List<GearAsset> randomFaceList;

	public static void Initialize ()
	{
		randomBallList = new List<GearAsset>();
		randomBallList.AddRange(GearInventory.Instance.ball.gear.ToArray());
		randomBallList = randomBallList.shuffle(1);

		randomHeadList = new List<GearAsset>();
		randomHeadList.AddRange(GearInventory.Instance.head.gear.ToArray());
		randomHeadList = randomHeadList.shuffle(1);

		randomFaceList = new List<GearAsset>();
		randomFaceList.AddRange(GearInventory.Instance.face.gear.ToArray());
		randomFaceList = randomFaceList.shuffle(1);
	}

	public static GearAsset getRandom ()
	{
		GearInventory.Instance.getGearCountText();
		GearAsset elevatedRandom = getElevated();
		if(elevatedRandom == null || elevatedRandom.isUnlocked)
		{
			List<GearAsset> reserveGear = new List<GearAsset>();

			if(checkIfValid(GearInventory.Instance.ball.locked))
			{
				reserveGear.AddRange(GearInventory.Instance.ball.locked.ToArray());
			}

			if(checkIfValid(GearInventory.Instance.face.locked))
			{
				reserveGear.AddRange(GearInventory.Instance.face.locked.ToArray());
			}

			if(checkIfValid(GearInventory.Instance.head.locked))
			{
				reserveGear.AddRange(GearInventory.Instance.head.locked.ToArray());
			}

			if(reserveGear.Count > 0)
			{
				// Random.Range with int bounds excludes the upper bound, so every index from 0 to
				// Count-1 can be chosen.
				return reserveGear[UnityEngine.Random.Range(0,reserveGear.Count)];
			}
			else
			{
				return null;
			}
		}
		else
		{
			return elevatedRandom;
		}
	}

	public static GearAsset getElevated()
	{
		if(isElevatedChange())
		{
			// Values 0, 1 and 2 choose ball, face and head wear.
			int pick = UnityEngine.Random.Range(0,3);
			if(pick == 0)
			{
				return (getRandomBodyWear());
			}
			if(pick == 1)
			{
				return (getRandomFaceWear());
			}
			else
			{
				return (getRandomHeadWear());
			}
		}

		return null;
	}

	static bool checkIfValid(List<GearAsset> assetList)
	{
		return assetList != null && assetList.Count > 0;
	}

	public static GearAsset getRandomLockedHeadWear ()
	{
		return getRandomFromList(GearInventory.Instance.head.locked);
	}

	public static GearAsset getRandomLockedBodyWear ()
	{
		return getRandomFromList(GearInventory.Instance.ball.locked);
	}

	public static GearAsset getRandomLockedFaceWear ()
	{
		return getRandomFromList(GearInventory.Instance.face.locked);
	}

	public static TimeSpan timeLeft ()
	{
		// Time left until the end of the current UTC hour, when the rotating pick changes; at
		// 12:40:15 this gives 19:44.
		int minutesLeft = 59 - DateTime.UtcNow.Minute;
		
		int secondsLeft = 59 - DateTime.UtcNow.Second;
		
		TimeSpan actualTime = new TimeSpan(0,minutesLeft,secondsLeft);
		
		return actualTime;
	}


	public static GearAsset getRandomHeadWear()
	{
		return getRandomFromList(iterationsSinceReference(),randomHeadList);
	}
	
	public static GearAsset getRandomBodyWear()
	{
		return getRandomFromList(iterationsSinceReference(),randomBallList);
	}
	
	public static GearAsset getRandomFaceWear()
	{
		return getRandomFromList(iterationsSinceReference(),randomFaceList);
	}

	public static int iterationsSinceReference()
	{
		// Also stored in the public static sinceReference as a side effect.
		sinceReference = (DateTime.UtcNow - reference);
		
		return (int)sinceReference.TotalHours;
	}

	public static bool isElevatedChange ()
	{
		int chance = UnityEngine.Random.Range(0,3);
		// Range(0,3) yields 0, 1 or 2, so this is true one time in three.
		return chance == 0;
	}
	
	static GearAsset getRandomFromList (int refIndex, List<GearAsset> _assetList)
	{
		if(_assetList == null || _assetList.Count < 1)
		{
			return null;
		}
		
		// The same item is returned for a whole hour; with 5 items and 100 hours elapsed the index
		// is 0.
		int actualIndex = refIndex % _assetList.Count;
		
		return _assetList[actualIndex];
	}

	static GearAsset getRandomFromList (List<GearAsset> _assetList)
	{
		if(_assetList == null || _assetList.Count < 1)
		{
			return null;
		}
		
		int randomIndex = UnityEngine.Random.Range(0,_assetList.Count);
		
		return _assetList[randomIndex];
	}
}
