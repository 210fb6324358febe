using System;

/// <summary>
/// The game's release version, kept in one place. In System.Version terms the third part is the
/// build number: the saves are tagged with it (GearInventory, format "B20") and gear sets compare
/// against the version without it.
/// </summary>
public static class VersionDataObject
{
	private const string VERSION = "1.2.20";

	private static readonly Version version = new Version(VERSION);

	/// <summary>
	/// Major and minor only, e.g. 1.2, so a set with lockAfterVersion "1.2" stays listed in every
	/// 1.2 build and is hidden from 1.3 on.
	/// </summary>
	public static Version getVersionWithoutBuild()
	{
		return new Version(version.Major, version.Minor);
	}

	/// <summary>
	/// Text, because the save appends it to a separator char, where a number would be added to it.
	/// </summary>
	public static string getBuildNumber()
	{
		return version.Build.ToString();
	}
}
