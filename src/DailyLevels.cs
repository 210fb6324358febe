/*
 * Derives a daily seed from the local clock: the number of whole 24-hour intervals since a fixed
 * origin. The seed is stored in PlayerPrefs; when it changes, RandomValvorio is reseeded and
 * dailySeedChanged is raised. A check runs in Start and once per second while the main menu is
 * open. lastChanged is reloaded from PlayerPrefs on Awake and on focus, and no new seed is
 * computed until a full interval has passed since the last saved boundary. Initialize creates the
 * component once, and only in play mode.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class DailyLevels : MonoBehaviour {

	private const string KEY_LAST_SEED = "lastSeed";

	public static event Action dailySeedChanged;
	/// <summary>
	/// Stays -1 until a stored seed is loaded in Awake or a change is applied.
	/// </summary>
	public static int seed = -1;
	private int newSeed;

	DateTime origin;
	DateTime lastChanged;
	TimeSpan updateInterval;
	public static TimeSpan timeToNextUpdate { get; private set; }

	public int prevTimeValue;
	public static bool initialized = false;

	void Awake() {

		origin = new DateTime(2014, 1, 1);
		updateInterval = new TimeSpan(24, 0, 0);

		MainMenu.enterMenu += onEnterMenu;
		MainMenu.exitMenu += onExitMenu;

		readDate();

		// Only the number is restored here; RandomValvorio is seeded from it only when refresh
		// detects a change.
		if (PlayerPrefs.HasKey(KEY_LAST_SEED)) {
			seed = PlayerPrefs.GetInt(KEY_LAST_SEED);
		}
		else 
		{
		}
	}

	void Start() {
		onEnterMenu();
		refresh();
	}

	void onSeedChanged() {
		// saveDate computes the seed again from the clock; it stores the same value unless an
		// interval boundary passed in between.
		seed = newSeed;
		saveDate();

		RandomValvorio.Initialize(seed);
	}

	IEnumerator updateCoroutine() {
		while(true) 
		{
			yield return new WaitForSeconds(1);
			refresh();
		}
	}

	void onEnterMenu() {
		StartCoroutine(updateCoroutine());
	}

	void onExitMenu() {
		// Ends the per-second polling, which is the only coroutine this component starts.
		StopAllCoroutines();
	}

	public void refresh() {

		// Two gates apply: a full interval must have passed since lastChanged, and the computed
		// seed must differ from the current one.
		if (shouldUpdate()) {
			newSeed = getSeed();
			if (seed != newSeed) {
				onSeedChanged();
				if (dailySeedChanged != null) {
					dailySeedChanged();
				}
			}
		}
	}

	int getSeed() {
		TimeSpan diff = DateTime.Now - origin;
		// Integer division. For example, 2 days 6 hours after origin is 3240 minutes, and 3240 /
		// 1440 gives 2.
		return (int)diff.TotalMinutes / (int)updateInterval.TotalMinutes;
	}

	bool shouldUpdate() {
		TimeSpan diff = DateTime.Now - lastChanged;
		// Goes negative once an update is overdue; the comparison is strict, so exactly 24 hours
		// does not yet count.
		timeToNextUpdate = updateInterval - diff;
		return diff > updateInterval;
	}

	void saveDate() {
		seed = getSeed();
		PlayerPrefs.SetInt(KEY_LAST_SEED, seed);
		// Make sure we save the exact update, not just the time it was updated
		// this was the seed would seem off if it was updated a long time after its actual update
		DateTime setDate = new DateTime(origin.Ticks);
		// lastChanged is set to the interval boundary, not to now. For seed 2 that is origin plus
		// 48 hours, so the next change is due 24 hours after that boundary.
		setDate = setDate.AddHours(seed * updateInterval.TotalHours);
		lastChanged = setDate;

		// The invariant "u" pattern is used so the value parses the same way in any culture in
		// readDate.
		string saveString = setDate.ToString("u", CultureInfo.InvariantCulture);
		PlayerPrefs.SetString("dv", saveString);
	}

	void OnApplicationFocus(bool _focused) {
		if (_focused) {
			readDate();
		}
	}

	void readDate() {
		if (PlayerPrefs.HasKey("dv")) {
			// Make sure that we can parse what is saved
			string value = PlayerPrefs.GetString("dv");
			DateTime d;
			bool parseComplete = DateTime.TryParseExact(value, "u", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out d);
			if(parseComplete) {
				lastChanged = d;
			}
			else {
				// Falling back to origin makes the next shouldUpdate pass at once, because far
				// more than one interval has passed since then.
				lastChanged = origin;
			}
		}
		else {
			lastChanged = origin;
		}
	}


	public static void Initialize () {
		// initialized is set even outside play mode, so only the first call can create the object.
		if (Application.isPlaying && !initialized) {
			GameObject go = new GameObject("dailyLevels");
			go.AddComponent<DailyLevels>();
		}
		initialized = true;
	}

	void OnDestroy() {
		MainMenu.enterMenu -= onEnterMenu;
		MainMenu.exitMenu -= onExitMenu;
	}
}
