using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class ValvorioAdSystem : MonoBehaviour
{
	private static List<AdProvider> providers;
	private static int lookupStartIndex;
	private static bool sfxEnabledOriginalState;
	private static bool musicEnabledOriginalState;	
	
	public static bool isAdCurrentlyShown {get; private set;}

	/// <summary>
	/// With the symbol undefined, calls to initialize are removed at compile time, providers stays
	/// null, and hasAdPreloaded returns false.
	/// </summary>
	[Conditional("VALVORIO_USE_ADS")]
	public static void initialize()
	{
		// Removing before adding keeps the handler from being registered twice if initialize runs
		// again.
		GameVersion.versionChangedEvent -= onGameVersionChange;
		GameVersion.versionChangedEvent += onGameVersionChange;

		providers = new List<AdProvider>();
		
		providers.Add(AdProvider.createInstance<ValvorioAppLovin>());
		providers.Add(AdProvider.createInstance<ValvorioAdMob>());
		providers.Add(AdProvider.createInstance<ValvorioUnityAds>());
		AdProvider.adOpenedEvent += adShown;
		AdProvider.adClosedEvent += adHidden;
	}

	private static void onGameVersionChange()
	{
	}
	
	
	/*
	 * Check is any ad has been successfully cached. 
	 * @returns false if:
	 * 	- player has caching disabled for all ad providers.
	 *  - all ad providers have caching enabled but were unable to load them successfully.
	 * 	- symbol VALVORIO_USE_ADS has not been defined.
	 */
	public static bool hasAdPreloaded()
	{
		if (providers == null)
		{
			return false;
		}

		int providerCount = providers.Count;
		
		for (int i = 0; i < providerCount; i++)
		{
			AdProvider provider = providers[i];
			if (provider.hasAdPreloaded())
			{
				return true;
			}
		}

		return false;
	}

	/*
	 * Wraps instantly to 0 if new value would be out of bounds.
	 */
	private static int incrementWithWrapToZero(int _value, int _increase, int _maxValue)
	{
		int newValue = _value + _increase;
		if(newValue > _maxValue)
		{
			newValue = 0;
		}
		return newValue;
	}
	
	
	/*
	 * Shows an ad from any cached ad provider.
	 * Ad providers are tried in round-robin style. 
	 */
	public static void show()
	{
		int providerCount = providers.Count;
		
		int tryCount = 0;
		int index = lookupStartIndex;
		AdProvider provider = null;
		
		while(tryCount < providerCount)
		{
			provider = providers[index];
			if(provider.hasAdPreloaded())
			{
				provider.showAndTell();
			}
			else
			{
				provider = null;
			}
			index++;
			if(index >= providerCount)
			{
				index = 0;
			}
			
			if(provider != null)
			{
				lookupStartIndex = index;
				break;
			}
			
			tryCount++;
		}
	}
	
	
	/// <summary>
	/// The prior audio state is saved so adHidden re-enables only what was on before the ad.
	/// </summary>
	private static void adShown()
	{
		sfxEnabledOriginalState = TempAudioController.sfxEnabled;
		musicEnabledOriginalState = TempAudioController.musicEnabled;
		if(sfxEnabledOriginalState)
		{
			TempAudioController.disableSfx();
		}
		if(musicEnabledOriginalState)
		{
			TempAudioController.disableMusic();
		}
		
		isAdCurrentlyShown = true;
	}
	
	/// <summary>
	/// Relies on adShown having run first; the saved flags default to false, so nothing is
	/// re-enabled otherwise.
	/// </summary>
	private static void adHidden()
	{
		if(sfxEnabledOriginalState)
		{
			TempAudioController.enableSfx();
		}
		if(musicEnabledOriginalState)
		{
			TempAudioController.enableMusic();
		}

		isAdCurrentlyShown = false;
	}
}
