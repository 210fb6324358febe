/*
 * Builds a level procedurally when its scene loads. Awake seeds RandomValvorio with the daily seed
 * and calls generate, which runs the shuffled generators one after another along z under a fresh
 * generatedObjects root. It then fills in coins from star generators, trims or tops up the coins
 * to targetCoinCount, moves GoalObject to the end and lays decorations over the generated span.
 * StarGenerators created during generation register through a static event that is listened to
 * only while generate runs. Start reports the final length through levelGenerated.
 */
using UnityEngine;
using System;

public class GeneratorLevelParent : LevelParent {
	public static event Action<float> levelGenerated;

	public GeneratorObject[] generators;
	public LevelEndStarGenerator levelEndGenerator;

	public int startOffsetMin = 10;
	public int startOffsetMax = 29;
	public int levelEndOffset = 30;

	public int minCoins = 10;
	public int maxCoins = 20;

	public int targetCoinCount;
	private float lengthOfLevel;

	private GameObject generatedObjectsRoot;
	private static GameObject starPrefab;

	private System.Collections.Generic.List<StarGenerator> starGenerators;
	private System.Collections.Generic.List<StarGenerator> priorityStarGenerators;

	static int seed;
	static int seedForRandomDeco;
	static int randomDecoIndex;

	private System.DateTime date;

	void Reset() {
		levelEndGenerator = gameObject.GetComponent<LevelEndStarGenerator>();
		if (levelEndGenerator == null) {
			levelEndGenerator = gameObject.AddComponent<LevelEndStarGenerator>();
		}
	}

	protected override void Awake() {
		// A positive count from LevelPlayData replaces the serialized target. A GeneratorPrime
		// among the generators overwrites it again during generate.
		if (LevelPlayData.coinsInLevel > 0) {
			targetCoinCount = LevelPlayData.coinsInLevel;
		}

		// Seeding first ties every RandomValvorio draw below, including the shuffle and coin
		// choices, to DailyLevels.seed.
		RandomValvorio.Initialize(DailyLevels.seed);

		generate();

		base.Awake();
	}

	void Start() {
		// Raised in Start, after Awake has built the level, so a listener that subscribed before
		// the scene loaded receives the final length.
		if (levelGenerated != null) {
			levelGenerated(lengthOfLevel);
		}
	}

	/// <summary>
	/// In-place Fisher–Yates shuffle of the passed array, which is also returned. For n = 3, the
	/// last slot swaps with a slot drawn from the first three, then the middle slot with one drawn
	/// from the first two.
	/// </summary>
	public static GeneratorObject[] shuffle(GeneratorObject[] _array) {
		var n = _array.Length;
		while (n > 1) 
		{
			var k = RandomValvorio.Range(0, n);
			GeneratorObject temp = _array[k];
			_array[k] = _array[n - 1];
			_array[n - 1] = temp;
			n--;
		}
		return _array;
	}

	void onGeneratorCreatedEvent(StarGenerator _generator) {
		if (_generator.prioritygenerator) {
			priorityStarGenerators.Add(_generator);
		}
		else {
			starGenerators.Add(_generator);
		}
	}

	public void generate() {
		clear();
		
		starGenerators = new System.Collections.Generic.List<StarGenerator>();
		priorityStarGenerators = new System.Collections.Generic.List<StarGenerator>();
		// Removing before adding keeps a single subscription when generate is called again.
		StarGenerator.starGeneratorCreated -= onGeneratorCreatedEvent;
		StarGenerator.starGeneratorCreated += onGeneratorCreatedEvent;

		this.generatedObjectsRoot = new GameObject("generatedObjects");
		this.generatedObjectsRoot.transform.position = transform.position;
		this.generatedObjectsRoot.transform.parent = transform;
		
		// Hack to make up for bad map design on my part.
		this.generatedObjectsRoot.transform.setLocalX(1.5f);
		
		float genratorLegnthStartOffset = RandomValvorio.Range(startOffsetMin, startOffsetMax);
		lengthOfLevel = genratorLegnthStartOffset;

		// The serialized array itself is reordered, and each generator's returned position becomes
		// the next one's input.
		generators = shuffle(generators);
		Vector3 input = new Vector3(0f, 0f, lengthOfLevel);

		for (int i = 0; i < generators.Length; i++)
		{
			GeneratorObject go = generators[i];
			input = go.generate(input, generatedObjectsRoot.transform);
		}

		// Runs only after every piece exists, because star generators register while the pieces
		// are created.
		createStars();

		// If we generated too many coins, remove some
		Coin[] coins = GameObject.FindObjectsOfType<Coin>();
		if (coins.Length > targetCoinCount) {
			trimCoins(targetCoinCount, coins);
		}
		else if (coins.Length < targetCoinCount) {
			// Extra coins are placed by the end generator, and its returned position lengthens the
			// level.
			input = addCoins(targetCoinCount - coins.Length, input, generatedObjectsRoot.transform);
		}

		// For example, with input.z at 400 and levelEndOffset 30, GoalObject goes to z 430. With a
		// start offset of 15, the decorations then cover 430 - 15 - 30 = 385.
		lengthOfLevel = input.z; // generators returns the correct length for us
		lengthOfLevel += levelEndOffset; // then we add the end offset
		// Requires an object named GoalObject in the loaded scenes.
		GameObject gameEndTrigger = GameObject.Find("GoalObject");
		Vector3 levelEndOffsetPosition = new Vector3(0, 0, lengthOfLevel);
		gameEndTrigger.transform.position = levelEndOffsetPosition;

		StarGenerator.starGeneratorCreated -= onGeneratorCreatedEvent;

		float decoLength = lengthOfLevel - genratorLegnthStartOffset - levelEndOffset;
		createDecorations(genratorLegnthStartOffset, decoLength, transform.position.x, generatedObjectsRoot.transform);
	}

	[ContextMenu("Test decorations")]
	void testDecorations() {

		// Editor helper: it replaces any earlier test root and lays decorations from
		// startOffsetMin up to where GoalObject currently stands.
		GameObject rootTest = GameObject.Find("LevelParentObjectGenerated/DecoTestRoot");
		if (rootTest != null) {
			DestroyImmediate(rootTest.gameObject);
			rootTest = null;
		}
		if (rootTest == null) {
			rootTest = new GameObject("DecoTestRoot");
			rootTest.transform.parent = transform;
			rootTest.transform.localPosition = Vector3.zero;
		}

		float genratorLegnthStartOffset = startOffsetMin;
		
		GameObject gameEndTrigger = GameObject.Find("GoalObject");
		float goalPosZ = gameEndTrigger.transform.position.z;
		float decoLength = goalPosZ - genratorLegnthStartOffset - levelEndOffset;
		createDecorations(genratorLegnthStartOffset, decoLength, transform.position.x, rootTest.transform);
	}

	void createDecorations(float _startOffsetZ, float _levelLength, float _levelParentXPosition, Transform _objectParent) {
		
		DecoPrefab[] allPrefabs = DecoPrefab.loadAllPrefabs();
		int allDecoLength = allPrefabs.Length;

		// Change seed only when date changes	
		if (RandomValvorio.seed != seedForRandomDeco) {
			randomDecoIndex = RandomValvorio.Range(0, allDecoLength);
			seedForRandomDeco =RandomValvorio.seed;
		}

		// Loop deco pieces based track number
		int index = (randomDecoIndex + LevelPlayData.lastSelectedLevel.trackNumber) % allDecoLength;
		DecoPrefab decoPiece = allPrefabs[index];

		bool skipStart = false;
		bool skipEnd = false;
		// Start and end sections are skipped when their offsets are zero or negative.
		if (_startOffsetZ <= 0) {
			skipStart = true;
		}
		if (levelEndOffset <= 0) {
			skipEnd = true;
		}
		decoPiece.createLength(_objectParent, _levelParentXPosition, _startOffsetZ, _levelLength, true, true, skipStart, skipEnd);
	}

	Coin[] trimCoins(int targetCount, Coin[] coins) {
		System.Collections.Generic.List<Coin> list = new System.Collections.Generic.List<Coin>(coins);

		// Removes randomly picked coins until the target is reached. Destroy only takes effect at
		// frame end in play mode; DestroyImmediate is used in the editor.
		while (list.Count > targetCount) {
			int index = RandomValvorio.Range(0, list.Count);
			Coin c = list[index];
			list.Remove(c);

			if (Application.isPlaying) {
				Destroy(c.gameObject);
			}
			else {
				DestroyImmediate(c.gameObject);
			}
		}
		return list.ToArray();
	}

	void createStars() {

		int currentCoinCount = 0;
		// With no star generators at all, the shortfall is later covered by addCoins.
		if (starGenerators.Count <= 0 && priorityStarGenerators.Count <= 0) {
			Debug.LogWarning("No StarGenerators in Scene!");
			return;
		}

		// Every priority generator runs whatever the target. Ordinary generators run only while
		// the count is below target, and each runs at most once, so the total can overshoot;
		// generate then trims the excess.
		while (priorityStarGenerators.Count > 0) {
			StarGenerator sg = priorityStarGenerators[RandomValvorio.Range(0, priorityStarGenerators.Count)];
			currentCoinCount += sg.generate();
			priorityStarGenerators.Remove(sg);
		}

		while (currentCoinCount < targetCoinCount && starGenerators.Count > 0) {
			StarGenerator sg = starGenerators[RandomValvorio.Range(0, starGenerators.Count)];
			currentCoinCount += sg.generate();
			starGenerators.Remove(sg);
		}
	}

	Vector3 addCoins(int _count, Vector3 _input, Transform _parent) {
		return levelEndGenerator.generate(_count, _input, _parent);
	}

	public void clear() {
		// Clear current contents if needed. 
		// Either destroy immediate if not playing or because of shuffle
		// (pieceLength might be same length even though pieces are shuffled and thus require re-generation)
		if (Application.isPlaying) {
			generatedObjectsRoot.SafeDestroy();
		}
		else {
			if (generatedObjectsRoot != null) {
				DestroyImmediate(generatedObjectsRoot);
			}
		}
	}

	/// <summary>
	/// Includes the start and end offsets, since lengthOfLevel is taken from the final cursor z
	/// plus levelEndOffset.
	/// </summary>
	public override float getLength() {
		return lengthOfLevel;
	}
}
