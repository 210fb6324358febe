/*
 * Drives the floor's coloring: on each beat the active rhythm pattern advances and the painter
 * repaints. When a pattern reports completion, another is chosen at random. Each track load also
 * swaps the floor texture, picked from a set that is reloaded whenever quality changes.
 */
using UnityEngine;

public class ColorifyFloor : MonoBehaviour 
{
	int index = 0;

	Color32 from;
	Color32 to;

	[SerializeField]
	FloorRhythmPattern[] patterns;
	public FloorRhythmPattern current;

	public FloorColorPainter painter;

	public Texture2D[] floortextures;
	public Texture2D promoTexture;

	void Awake()
	{
		patterns = ResourcesHelper.LoadAndInstantiateAllPrefabComponents<FloorRhythmPattern>("FloorPatterns");

		foreach(FloorRhythmPattern _p in patterns)
		{
			_p.painter = painter;
			// Only the pattern chosen by setNextPattern stays enabled.
			_p.enabled = false;
		}

		FloorRhythmPattern.patternComplete += onPatternComplete;
		BeatCurves.beatEvent += UpdateColor;
		Game.trackLoaded += onCleanrestart;
		// Loads floortextures immediately so onCleanrestart has a list before the first track
		// load.
		OnQualityChanged(RunnerQuality.currentLevel);
		RunnerQuality.qualityChanged += OnQualityChanged;
	}


	void onCleanrestart()
	{
		if(LevelPlayData.isCurrentLoadedPromoLevel())
		{
			painter.setTex(promoTexture);
		}
		else
		{
			painter.setTex(floortextures[UnityEngine.Random.Range(0, floortextures.Length)]);
		}

	}


	void Start()
	{

		// Runs after Awake has loaded and disabled all patterns, so one pattern is active before
		// the first beat.
		setNextPattern();
		UpdateColor();
	}


	void OnQualityChanged(RunnerQuality.QualityLevel _level)
	{
		if(_level == RunnerQuality.QualityLevel.high)
		{
			floortextures = ResourcesHelper.LoadAllAssetsOfType<Texture2D>("High");
		}
		else
		{
			floortextures = ResourcesHelper.LoadAllAssetsOfType<Texture2D>("Low");
		}
	}


	void OnDestroy()
	{
		BeatCurves.beatEvent -= UpdateColor;
		Game.trackLoaded -= onCleanrestart;
		FloorRhythmPattern.patternComplete -= onPatternComplete;
		RunnerQuality.qualityChanged -= OnQualityChanged;
	}


	void UpdateColor()
	{
		if(current != null)
		{
			current.onBeat();
			painter.paint();
		}
	}


	void setNextPattern()
	{
		if(current != null)
		{
			current.enabled = false;
		}

		// The pick may repeat the pattern that just completed.
		int _index  = UnityEngine.Random.Range (0, patterns.Length);
		current = patterns[_index];
		current.enabled = true;
	}


	void onPatternComplete()
	{
		setNextPattern ();
	}
}
