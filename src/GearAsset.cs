using JetBrains.Annotations;
using UnityEngine;
using System.Collections.Generic;

public class GearUnlock 
{
	public List<GearUnlock.UnlockType> unlockOptions;
	
	public int coinCost;
	public double iapCost;
	
	public enum UnlockType
	{
		UnlockWithCoins         = 0x0,
		UnlockWithIAP     		= 0x1,
		UnlockWhenFound         = 0x2,
	}
}

public class GearAsset : MonoBehaviour
{
	/// <summary>
	/// A legacy block is a three-digit id plus one unlock digit, e.g. id 7 unlocked is "0071".
	/// </summary>
	public const int SERIALIZATION_BLOCK_LENGTH = 4;
	public const int SERIALIZATION_ID_LENGTH = 3;
	
	public string displayName;
	
	
	[Space(40f)]
	[DisplayOnly]
	public int id;
	public GearCategoryType gearType;
	[SerializeField]
	bool m_isAvailableByDefault;
	
	public Material material;
	public GearUnlock unlockData;

	// state
	public bool isUnlocked { get; set; }
	
	#region properties
	
	public bool isAvailableByDefault { get { return m_isAvailableByDefault; } private set { m_isAvailableByDefault = value; } }
	
	#endregion

	/*
	 * Creates a pseudo-display-name from the prefab name if no explicit display name has been defined.
	 * To keep view-assets trimmed and to minimalise data usage, the root name is used as reference,
	 * because in many cases the actual visual effect is on a child GameObject.
	 */
	public string getSafeDisplayName()
	{
		if(string.IsNullOrEmpty(displayName))
		{
			if(name.Contains("BoltsieBody-"))
			{
				// Falls back to the prefab name; without the prefix it takes at most the first 16
				// characters.
				return name.Replace("BoltsieBody-", string.Empty);
			}
			return name.Substring(0, Mathf.Min(16, name.Length));
		}
		return displayName;
	}
	
	// old Pre-B13-serialization-method below
	// - stores which gear is unlocked
	// - keeps an ordered list of gear, because we may want to replace gear without destroying unlocks
	[System.Obsolete("May not be used in any release since b15", /*throwError*/true)]
	public string serialize()
	{
		// Zero padding to three digits keeps the fixed-width legacy block; ids above 999 would
		// break that width.
		string id3 = id.ToString("000");
		string store = id3
				     + SerializationHelper.boolAsInt(isUnlocked);
		return store;
	}

	// backwards compatible with b14
	public string serializeB15()
	{
		return id.ToString();
	}
	
	public static int comparePrefabName(GearAsset _a, GearAsset _b)
	{
		return string.Compare(_a == null ? null : _a.name, _b == null ? null : _b.name);
	}
	
	[UsedImplicitly]
	public static bool isHeadWear(GearAsset _asset)
	{
		return _asset.gearType == GearCategoryType.HeadWear;
	}
	
	[UsedImplicitly]
	public static bool isFaceWear(GearAsset _asset)
	{
		return _asset.gearType == GearCategoryType.FaceWear;
	}
	
	[UsedImplicitly]
	public static bool isBallWear(GearAsset _asset)
	{
		return _asset.gearType == GearCategoryType.BallWear;
	}
}
