/*
 * Blinks three shared deco materials between black and randomly chosen blink colours on beat and
 * backbeat events. The static array is filled in Start, so getRandomDeco and direct indexing need
 * Start to have run.
 */
using UnityEngine;

public class DecoMaterialUpdate : MonoBehaviour {
	
	int count = 3;
	int beatCount;
	Color offColor = Color.black;
	public static Material[] decoMaterials;
	int divider = 4;
	Color[] onColors;
	
	void Start () 
	{
		decoMaterials = new Material[count];
		for(int i = 0;i<count;i++)
		{
			decoMaterials[i] = Resources.Load("Deco" + i) as Material;
		}
		
		// Subscriptions are removed in OnDestroy.
		BeatCurves.backBeatEvent += onBackBeat;
		BeatCurves.beatEvent += onBeat;
		Game.postLevelLoadedEvent += onTrackLoaded;
		onColors = new Color[3];
		Randomize();
	}
	
	void onTrackLoaded()
	{
		Randomize();
	}
	
	void onBackBeat()
	{
		// Material 0 flips on both beats, material 1 only on the backbeat, material 2 only on the
		// beat.
		toggelMaterial(1);
		toggelMaterial(0);
	}
	
	void onBeat()
	{
		beatCount++;
		// Randomize sets divider to 4 or 8, so colours are re-rolled every fourth or eighth beat.
		if(beatCount % divider == 0)
		{
			Randomize();
		}
		
		toggelMaterial(0);
		toggelMaterial(2);
		
	}
	
	void toggelMaterial(int index)
	{
		Material m = decoMaterials[index];
		
		// A material counts as off only when exactly black; any other colour is switched to black.
		if(m.color == offColor)
		{
			m.color = onColors[index];
		}else
		{
			m.color = offColor;
		}
	}
	
	public static Material getRandomDeco()
	{
		return decoMaterials[Random.Range(0,decoMaterials.Length)];
	}
	
	void Randomize()
	{
		divider = 4 * Random.Range(1,3);
		// blinkColors must be set and non-empty.
		onColors[0] = LevelColors.blinkColors[Random.Range(0,LevelColors.blinkColors.Length)];
		onColors[1] = LevelColors.blinkColors[Random.Range(0,LevelColors.blinkColors.Length)];
		onColors[2] = LevelColors.blinkColors[Random.Range(0,LevelColors.blinkColors.Length)];
	}
	
	void OnDestroy()
	{
		BeatCurves.backBeatEvent -= onBackBeat;
		BeatCurves.beatEvent -= onBeat;
		Game.postLevelLoadedEvent -= onTrackLoaded;
	}
}
