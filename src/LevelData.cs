/*
 * Keeps the level and party catalogue behind a static Instance that is set in Awake, so the static
 * helpers need a live component first. reloadLevelData rebuilds the catalogue from Level prefabs
 * under Resources "Levels" and party prefabs under "Parties". It assigns each definition to a
 * party by asset name, sorts and numbers the levels, flattens them back into levels in party
 * order, then applies unlock rules. Generated levels also get a binary generator and are
 * regenerated and unlocked whenever the daily seed changes, after which generatedLevelsChanged is
 * raised.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LevelData : MonoBehaviour
{
	public const string PATH_RESOURCES_PARTY_DIRECTORY_NAME = "Parties";

    public static event System.Action generatedLevelsChanged;

	/// <summary>
	/// The last component to run Awake wins. With none awake, every static helper throws a
	/// NullReferenceException.
	/// </summary>
	private static LevelData Instance;

	public bool loadAllLevelsOnStartup;

	public List<Leveldefinition> levels;
	public List<LevelParty> parties;

	List<LevelDefinitionGenerated> generatedLevels;
	private List<string> levelNamesInSorting;

	void Awake()
	{
		Instance = this;
        // Subscribed here and removed in OnDestroy, so the static event holds no destroyed
        // component.
        DailyLevels.dailySeedChanged += onSeedChanged;
	}

	public static bool shouldShowDailyParty ()
	{
		if (DailyLevels.initialized) {
			// Relies on the party at index 2 in load order.
			return Instance.parties [2].isUnlocked;
		} else {
			return false;
		}
	}

	public static void forcedTutorialEntry ()
	{
		// Selects the first level of the party at index 1 and then jumps straight to it.
		Instance.parties [1].setAsSelected ();
		LevelListItem3.simulateSelection (Instance.parties [1].levels [0]);

		MainMenuView.simulateGoToSelectedLevel ();

	}

	public static void unlockAllLevels ()
	{
		var levels = Instance.levels;
		for (int i = levels.Count-1; i > -1; i--) {
			Leveldefinition item = levels [i];
			item.levelSerializeable.isUnlocked = true;
			item.levelSerializeable.saveData ();
		}
	}

	/// <summary>
	/// Walks every party's levels in order until the first locked one. Each unlocked level with an
	/// unlocked successor that was never finished counts as skipped. For finished A, unfinished B,
	/// unlocked C and locked D, the result is 1.
	/// </summary>
	public static int countSkippedLevels ()
	{
		int skipped = 0;
		List<LevelParty> parties = Instance.parties;
		List<Leveldefinition> levels = new List<Leveldefinition> ();
		{
			int i = 0;
			int count =  parties.Count;
			LevelParty party;
			for (; i < count; i++) {
				party = parties[i];
				levels.AddRange(party.levels);
			}
		}

		int max = levels.Count;
		{
			LevelSerializeable current;
			int lastIndex = max - 1;
			for (int j = 0; j < max; j++) {
				current = levels[j].levelSerializeable;
				if (current.isUnlocked == false) {
					break;
				} else {
					if (j != lastIndex) {
						LevelSerializeable next = levels[j+1].levelSerializeable;
						if (next.isUnlocked) {
							if (current.finishedTotal < 1) {
								skipped ++;
							} 
						}
					}
				}
			}
		}



		return skipped;
	}

	/// <summary>
	/// Returns the next level in the same party, else the first level of the following party.
	/// Returns null when the level is in no party or is the last level overall. Matching is by
	/// reference.
	/// </summary>
	public static Leveldefinition findNextLevel (Leveldefinition _current)
	{
		LevelParty currentParty = findContainingParty (_current);

		if(currentParty == null){
			return null;
		}

		int currentIndex =  currentParty.levels.FindIndex((Leveldefinition _level)=>{
			if(_level == _current)
			{
				return true;
			}
			return false;
		});
		int nextIndex = currentIndex+1;

		if (nextIndex > -1 && nextIndex < currentParty.levels.Count) {
			return currentParty.levels[nextIndex];
		}


		List<LevelParty> parties = Instance.parties;
		int currentPartyIndex = parties.FindIndex((LevelParty _party)=>{
			if(_party == currentParty)
			{
				return true;
			}
			return false;
		});

		int nextPartyIndex = currentPartyIndex+1;


		if (nextPartyIndex > -1 && nextPartyIndex < parties.Count) {
			return parties[nextPartyIndex].levels[0];
		}

		return null;
	}

	/// <summary>
	/// Searches from the last party backwards, so if a level were listed twice, the later party
	/// would be returned.
	/// </summary>
	public static LevelParty findContainingParty (Leveldefinition _levelContained)
	{
		var parties = Instance.parties;
		{
			LevelParty party;
			int i =  parties.Count-1;
			for (; i > -1; i--) {
				party = parties[i];
				if (party.levels.Contains(_levelContained)) {
					return party;
				}
			}
		}
		return null;
	}
	


	/// <summary>
	/// Only sets challenges to completed and never clears them, based on the saved completed
	/// challenge types.
	/// </summary>
	public void updateChallenges ()
	{
		for (int i = levels.Count-1; i >-1; i--) {
			Leveldefinition level = levels[i];
			for (int j = level.challenges.Count-1; j > -1; j--) {
				StarChallenge challengeItem = level.challenges[j];
				if (challengeItem != null && level.levelSerializeable.completedChallenges.Contains(challengeItem.type)) {
					challengeItem.isCompleted = true;
				}

			}
		}
	}

	/// <summary>
	/// _level must be a GeneratedLevel or the cast throws. The first GeneratorPrime found, inactive
	/// children included, supplies a binary generator with instantiation off, so generating only
	/// measures. Each call appends to generatedLevels.
	/// </summary>
	public Leveldefinition setupGenerated (string _levelID, Level _level)
	{
		if (generatedLevels == null) {
			generatedLevels = new List<LevelDefinitionGenerated> ();
		}
		GeneratedLevel generatedLevel = ((GeneratedLevel)_level);
		LevelDefinitionGenerated leveldef = new LevelDefinitionGenerated (_levelID, _level.description);
		if (leveldef.challenges == null || leveldef.challenges.Count < 3) {
			leveldef.initializeDefaultChallenges ();
		}
		leveldef.maxCoins = generatedLevel.maxCoins;
		leveldef.minCoins = generatedLevel.minCoins;

		GeneratorPrime[] generators = _level.gameObject.GetComponentsInChildren<GeneratorPrime> (true);
		if (generators != null && generators.Length > 0) {
			GeneratorPrime generator = generators [0];
			BinaryLevelGen gen = generator.createBinaryLevelGenerator ();
			gen.instantiateObjects = false;
			leveldef.binaryGenerator = gen;
		}

		generatedLevels.Add (leveldef);

		return leveldef;
	}

	public void refreshGeneratedLevels ()
	{
		if (generatedLevels == null || generatedLevels.Count == 0) {
			Debug.Log ("No Levels");
			return;
		}
		for (int i = 0; i < generatedLevels.Count; i++) {
			generatedLevels[i].generate ();
			// Unlocked after generating, so every generated level is always playable.
			generatedLevels [i].levelSerializeable.isUnlocked = true;
		}
	}


	public void reloadLevelData ()
	{
		// Cleared so setupGenerated starts a fresh list for this reload.
		generatedLevels = null;
		Level[] loadedLevels = Resources.LoadAll<Level> ("Levels");
		List<Level> prefabLevels = new List<Level> (loadedLevels);

		foreach (Level prefabLevel in prefabLevels) {
			Leveldefinition currentDefinition = null;

			currentDefinition = levels.Find (Leveldefinition.nameMatches (prefabLevel.name));

			if (currentDefinition == null) {
				string levelName = prefabLevel.gameObject.name;
				Leveldefinition newDefinition;
				// New definitions get save data keyed by the prefab's name.
				if (prefabLevel.isGenerated ()) {
					newDefinition = setupGenerated(prefabLevel.gameObject.name , prefabLevel);
				} else {
					newDefinition = new Leveldefinition (levelName, prefabLevel.description);
				}
				newDefinition.levelSerializeable = new LevelSerializeable (levelName);

				newDefinition.coinCount = prefabLevel.coinCount;
				levels.Add (newDefinition); 
			} else {
				if (prefabLevel.isGenerated ()) {
					int index = levels.IndexOf(currentDefinition);
					// A generated level's existing definition is replaced at the same index with a
					// freshly built one.
					currentDefinition = setupGenerated(prefabLevel.gameObject.name, prefabLevel);
					levels[index] = currentDefinition;
				}
				string savedName = currentDefinition.level;
				currentDefinition.levelSerializeable = new LevelSerializeable (savedName);
				if (string.IsNullOrEmpty(currentDefinition.description) && !string.IsNullOrEmpty(prefabLevel.description)) {
					currentDefinition.description = prefabLevel.description;
				}
				if (currentDefinition.challenges == null || currentDefinition.challenges.Count < 3) {
					currentDefinition.initializeDefaultChallenges ();
				}
				// Generated levels keep the coin count their definition already holds instead of
				// the prefab's.
				if (!prefabLevel.isGenerated ()) {
					currentDefinition.coinCount = prefabLevel.coinCount;
				}
			}
		}


		List<Leveldefinition> removeals = new List<Leveldefinition> ();
		string list = "LIST OF ALL LEVELS:\n";
		// Definitions whose prefab no longer exists are collected and removed after the loop,
		// because removing inside foreach would throw.
		foreach (Leveldefinition item in levels) {

			Level found = prefabLevels.Find ((Level prefabLevel) => {
				if (prefabLevel.gameObject.name == item.level) {
					return true;
				}
				return false;
			});
			if (found == null) {
				removeals.Add (item);
			} else {
				list += item.level + "\n";
			}
		}

		foreach (Leveldefinition item in removeals) {
			levels.Remove (item);
		}

		parties = new List<LevelParty> ();


		LevelParty loadedParty;
		LevelParty partyComponent;

		LevelParty[]  loadedParties = Resources.LoadAll<LevelParty> (PATH_RESOURCES_PARTY_DIRECTORY_NAME);

		int max = loadedParties.Length;

		List<PartyPalette> palettes = PaletteLibrary.getPalettes();
		int paletteCount = palettes.Count;

		for (int i = 0; i < max; i++) {
			loadedParty = loadedParties [i];
			// Instantiated copies are changed, not the loaded assets. The "(Clone)" suffix Unity
			// adds is stripped so names stay comparable.
			partyComponent = (LevelParty)Instantiate (loadedParty);

			partyComponent.name = partyComponent.name.Replace ("(Clone)", string.Empty);


			partyComponent.transform.parent = transform;
			if (partyComponent.levels == null) {
				partyComponent.levels = new List<Leveldefinition> ();
			} else {
				partyComponent.levels.Clear ();
			}

			int paletteId = partyComponent.paletteId;

			// An out-of-range palette id falls back to palette 0 and is written back.
			if (paletteId < 0 || paletteId >= paletteCount) {
				partyComponent.paletteId = 0;
				paletteId = 0;
			}

			partyComponent.palette = palettes[paletteId];



			parties.Add (partyComponent);
		}


		List<Leveldefinition> unasssigned = new List<Leveldefinition> (levels);


		// Parties are processed last to first, and a level leaves unasssigned once claimed. A
		// level listed by two parties therefore goes to the later one.
		for (int i = parties.Count-1; i > -1; i--) {
			partyComponent = parties [i];


			partyComponent.partyOrderNumber = i;

			if (string.IsNullOrEmpty(partyComponent.displayName)) {
				// With no display name, the text after the first space is used, and the whole name
				// when there is no space. For example, "03 Jungle" becomes "JUNGLE".
				int spaceIndex = partyComponent.name.IndexOf (' ');
				string substring = partyComponent.name.Substring (spaceIndex + 1);
				partyComponent.displayName = substring;
			}
			partyComponent.displayName = partyComponent.displayName.ToUpper ();
			if (partyComponent.partyOrderNumber == 0) {
				// Party 0 is titled "# NAME" and the others "N. NAME".
				partyComponent.fullName = "# " + partyComponent.displayName;
			}else{
				partyComponent.fullName = partyComponent.partyOrderNumber + ". " + partyComponent.displayName;
			}
			int count = partyComponent.levelNameData.Count;


			for (int j = unasssigned.Count-1; j > -1; j --) {
				Leveldefinition def = unasssigned [j];
				LevelName found = partyComponent.levelNameData.Find ((LevelName _level) => {
					if (_level.assetName == def.level) {
						return true;
					}
					return false;
				});

				if (found != null) {
					if (string.IsNullOrEmpty(found.displayName)) {
						def.displayName = found.assetName;
					}else{
						def.displayName = found.displayName;
					}

					partyComponent.levels.Add(def);
					unasssigned.Remove(def);
				}

				// Stops scanning once the party holds as many levels as it lists.
				if (partyComponent.levels.Count == partyComponent.levelNameData.Count) {
					break;
				}
			}
			List<string> partyLevelNamesInOrder = new List<string> (count);
			for (int j = 0; j < count; j++) {
				partyLevelNamesInOrder.Add(partyComponent.levelNameData[j].assetName);
			}
			// The field lets customComparison see this party's listed order; it is set only for
			// the duration of the sort.
			levelNamesInSorting =  partyLevelNamesInOrder;
			partyComponent.levels.Sort (customComparison);;
			levelNamesInSorting = null;


		}


		// max still equals the party count here. Titles read "2-3   NAME", or "#-3   NAME" for
		// generated levels.
		for (int i = max-1; i > -1; i--) {
			partyComponent = parties [i];

			for (int j = partyComponent.levels.Count-1; j > -1; j--) {
				Leveldefinition def = partyComponent.levels [j];
				def.partyNumber = i;
				def.trackNumber = j+1;
				if (def.generated) {
					def.trackInPartyTitle = "#-" + def.trackNumber + "   " + def.displayName;
				} else {
					def.trackInPartyTitle = def.partyNumber + "-" + def.trackNumber + "   " + def.displayName;
				}
			}
		}



		// Rebuilt in party order, so any level no party claimed drops out of levels.
		levels.Clear ();
		for (int i = 0; i < max; i++) {
			partyComponent = parties [i];
			levels.AddRange (partyComponent.levels);

		}

		// UNLOCK CHECK
		max = levels.Count;
		for (int i = 0; i < max; i++) 
		{
			Leveldefinition def = levels [i];
			// The first level is always unlocked, and each later one is unlocked once the level
			// before it was finished. Nothing is ever relocked here.
			if (i == 0) {
				def.levelSerializeable.isUnlocked = true;
				def.levelSerializeable.saveData ();
			} else {
				Leveldefinition prevLevel = levels [i-1];
				if (prevLevel.levelSerializeable.finishedTotal > 0) {
					def.levelSerializeable.isUnlocked = true;
					def.levelSerializeable.saveData ();
				}
			}
		}

		// The first level of party 1 is unlocked regardless, which requires at least two parties.
		parties[1].levels[0].levelSerializeable.isUnlocked = true;
		parties[1].levels[0].levelSerializeable.saveData();

		// Daily initialisation reads the saved seed first, so the generated levels are regenerated
		// from it and unlocked.
		DailyLevels.Initialize ();
		refreshGeneratedLevels ();
	}

	/// <summary>
	/// Orders by position in levelNamesInSorting. A name missing from the list gets -1 and sorts
	/// first.
	/// </summary>
	int customComparison(Leveldefinition _a, Leveldefinition _b){
		int aIndex = levelNamesInSorting.FindIndex((string _name)=>{
			if(_name == _a.level){
				return true;
			}
			return false;
		});
		int bIndex = levelNamesInSorting.FindIndex((string _name)=>{
			if(_name == _b.level){
				return true;
			}
			return false;
		});
		if (aIndex < bIndex) {
			return -1;
		} else if (aIndex > bIndex) {
				return 1;
			} 
		return 0;
	}

		
	int compareLeveldefinitionAlphabetically (Leveldefinition _a, Leveldefinition _b)
	{
		return string.Compare (_a.level, _b.level);
	}


	/// <summary>
	/// Each generated level is reset, unlocked and regenerated before listeners are told, so
	/// handlers see the new layouts.
	/// </summary>
	void onSeedChanged()
	{
		if (generatedLevels != null) {
			for (int i = 0; i < generatedLevels.Count; i++) {
				generatedLevels[i].reset();
				generatedLevels[i].levelSerializeable.isUnlocked = true;
				generatedLevels[i].generate();

			}

            if (generatedLevelsChanged != null)
            {
                generatedLevelsChanged();
            }
		}
	}

	void OnDestroy()
	{
		DailyLevels.dailySeedChanged -= onSeedChanged;
	}
}
