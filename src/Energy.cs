/*
 * Tracks a count of plays, from zero to MAX_ENERGY, that regains one unit per regeneration
 * interval. The count and the tick time of the last regeneration are kept in PlayerPrefs. Awake
 * restores that state and subscribes the handlers. Deaths spend a unit through useEnergy unless
 * the game is the paid version, and closing an ad refills to max. Listeners learn of changes
 * through the static events.
 */
using UnityEngine;
using System;

public class Energy : MonoBehaviour 
{
	public static int energyLeft = MAX_ENERGY;
	public const int MAX_ENERGY = 5;

	public static event System.Action outOfEnergy;
	public static event System.Action<int> energyChanged;
	public static event System.Action energyUsed;
	public static event System.Action energysReset;

	static TimeSpan regenerationTimeSpan;
	static DateTime lastGenerated;
	static TimeSpan timeLeftToNext;

	public static void updateEnergyStatus()
	{
		if(energyLeft < MAX_ENERGY) 
		{
			TimeSpan _diffTimespan = DateTime.Now - lastGenerated;
			
			// With a ten-minute interval and five units, more than fifty minutes away means a full
			// refill.
			if(_diffTimespan.TotalSeconds > regenerationTimeSpan.TotalSeconds * MAX_ENERGY) //if greater than required time to replenish all energy
			{
				refillToMax ();
				lastGenerated = DateTime.Now;
				timeLeftToNext = lastGenerated - DateTime.Now;
			}
			else
			{
				DateTime _lastGeneratedPlusTimeSpan = lastGenerated;
				
				// Steps forward in whole intervals: 25 minutes after lastGenerated gives two
				// refills, moves lastGenerated 20 minutes ahead and leaves 5 minutes until the
				// next.
				while(_lastGeneratedPlusTimeSpan + regenerationTimeSpan <= DateTime.Now)
				{
					_lastGeneratedPlusTimeSpan += regenerationTimeSpan;
					refill (1);
				}

				timeLeftToNext = regenerationTimeSpan - (DateTime.Now - _lastGeneratedPlusTimeSpan);
				lastGenerated = _lastGeneratedPlusTimeSpan;
			}
			PlayerPrefs.SetString("Time", lastGenerated.Ticks.ToString());
		}
	}	


	public static bool hasEnergy()
	{
		if(GameVersion.type == GameVersion.Type.Paid)
		{
			return true;
		}
		return energyLeft > 0;
	}


	public static void refill(int count)
	{
		energyLeft += count;
		// Clamped so a refill never goes past MAX_ENERGY or below zero.
		energyLeft = Mathf.Clamp(energyLeft, 0, MAX_ENERGY);
		
		energyChanged(energyLeft);
	}


	public static void refillToMax()
	{
		lastGenerated = DateTime.Now;
		energyLeft = MAX_ENERGY;
		if(energyChanged != null)
			energyChanged(energyLeft);

		if(energysReset != null)
			energysReset();
	}


	void onAdHide()
	{
		refillToMax();
	}


	public static bool useEnergy()
	{
		if(GameVersion.type == GameVersion.Type.Paid)
		{
			return true;
		}
		updateEnergyStatus();

		if(hasEnergy())
		{
			// When starting from full, the regeneration clock begins at this use, so the first
			// unit returns one interval later.
			if(energyLeft == MAX_ENERGY)
			{
				lastGenerated = DateTime.Now;
			}
			
			energyLeft--;

			if(energyChanged != null)
				energyChanged(energyLeft);
			
			if(energyUsed != null)
				energyUsed();

			updateEnergyStatus();
			return true;
		}
		return false;
	}


	public static string getCurrentTimeLeft()
	{
		updateEnergyStatus();

		if(energyLeft == MAX_ENERGY)
		{
			return string.Empty;
		}
		else
		{
			// Pads the seconds to two digits, giving for example 4:07; only the minutes and
			// seconds parts are shown.
			if(timeLeftToNext.Seconds <10)
			return timeLeftToNext.Minutes + ":0" + timeLeftToNext.Seconds;
			else
			return timeLeftToNext.Minutes + ":" + timeLeftToNext.Seconds;
		}
	}


	void Awake()
	{
		// Without a saved time, the player starts full and the clock starts now.
		if(PlayerPrefs.HasKey ("Time") && !string.IsNullOrEmpty(PlayerPrefs.GetString("Time")))
		{
			string carriedTimespan = PlayerPrefs.GetString("Time");
			long tick = long.Parse(carriedTimespan);
			lastGenerated = new DateTime(tick);
			
			energyLeft = PlayerPrefs.GetInt("E");
		}
		else
		{
			energyLeft = MAX_ENERGY;
			lastGenerated = DateTime.Now;
		}

		PlayerPrefs.SetString("Time", lastGenerated.Ticks.ToString());
		regenerationTimeSpan = new TimeSpan(0,10,0);

		// Removing before adding keeps a second Awake from subscribing twice.
		energyChanged -= onEnergyChanged;
		energyChanged += onEnergyChanged;

		// Saves the restored count straight away through onEnergyChanged.
		energyChanged(energyLeft);

		GameVersion.versionChangedEvent -= onVersionChange;
		GameVersion.versionChangedEvent += onVersionChange;
		onVersionChange();

		AdProvider.adClosedEvent -= onAdHide;
		AdProvider.adClosedEvent += onAdHide;
	}


	void onVersionChange()
	{
		if(GameVersion.type == GameVersion.Type.Paid)
		{
			// In the paid version, deaths cost no energy.
			DeathCondition.deathConditionTriggered -= onDeath;
		}
		else
		{
			DeathCondition.deathConditionTriggered -= onDeath;
			DeathCondition.deathConditionTriggered += onDeath;
		}
	}


	void onDeath (DeathCondition.DeathStyle _style)
	{
		useEnergy();
	}


	void onEnergyChanged(int newEnergy)
	{
		PlayerPrefs.SetInt("E", newEnergy);
	}

	
	void OnDestroy()
	{
		PlayerPrefs.SetInt("E", energyLeft);
		PlayerPrefs.SetString("Time", lastGenerated.Ticks.ToString());
		
		energyChanged -= onEnergyChanged;
		DeathCondition.deathConditionTriggered -= onDeath;
		AdProvider.adClosedEvent -= onAdHide;
	}

	public static void dispatchOutOfEnergy() 
	{
		if(outOfEnergy != null)
			outOfEnergy();
	}
}
