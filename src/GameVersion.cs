using System;
using UnityEngine;

/// <summary>
/// Free or paid (full) version. Paid means unlimited energy and no ads. The version is kept in
/// PlayerPrefs and starts Free; only a purchase or an unlock offer sets Paid.
/// </summary>
public static class GameVersion
{
	public enum Type
	{
		Free,
		Paid
	}

	private const string DATA_KEY = "GameVersion";

	public static event Action versionChangedEvent;

	/// <summary>
	/// Read from PlayerPrefs on each call, so it always matches what was saved. A missing or
	/// unknown value reads as Free.
	/// </summary>
	public static Type type
	{
		get
		{
			if (PlayerPrefs.GetInt(DATA_KEY, (int)Type.Free) == (int)Type.Paid)
			{
				return Type.Paid;
			}
			return Type.Free;
		}
	}

	/// <summary>
	/// Saves the version at once and tells the listeners. The store's unlock purchase uses this
	/// setter too.
	/// </summary>
	public static void debugSetVersion(Type _type)
	{
		PlayerPrefs.SetInt(DATA_KEY, (int)_type);
		PlayerPrefs.Save();

		if (versionChangedEvent != null)
		{
			versionChangedEvent();
		}
	}
}
