using UnityEngine;

/// <summary>
/// Stores bools in PlayerPrefs as the ints 1 and 0.
/// </summary>
public static class PLayerPrefsHelper
{
	/// <summary>
	/// A missing key reads as false; callers that need another default check HasKey first.
	/// </summary>
	public static bool getBool(string _key)
	{
		return PlayerPrefs.GetInt(_key, 0) != 0;
	}

	public static void setBool(string _key, bool _value)
	{
		PlayerPrefs.SetInt(_key, _value ? 1 : 0);
	}
}
