/*
 * Builds level colours from a default texture set and the selected party palette. Awake prepares a
 * BuildTextureFromColors on this object with the default masks, target materials and colour
 * arrays, then raises colorsChanged. Each first track load applies the palette's masks and
 * colours, falling back to the defaults, recolours the texture and raises colorsChanged again.
 */
using UnityEngine;
using System;

public class LevelColors : MonoBehaviour
{
	public static BuildTextureFromColors textureBuilder;
	public static event Action colorsChanged;
	const string TEX_PATH="Colorables";
	const string pathToModMaterial = "ModifiableTex";
	
	TexPrefab textures;
	
	PartyPalette current;
	
	public static Color[] blinkColors { get; private set; }

	public static Color[] floorColors { get; private set; }

	public static Color[] speakerColors { get; private set; }
	
	void Awake()
	{
		textures = ResourcesHelper.InstantiateGetComponent<TexPrefab>("DefaultTextureSet");
		
		Material[] materials = Resources.LoadAll<Material>(TEX_PATH);
		
		// The builder's Awake creates its material list, which the next line fills.
		textureBuilder = gameObject.AddComponent<BuildTextureFromColors>();
		textureBuilder.targetMaterials.AddRange(materials);
		textureBuilder.finalTex = Resources.Load(pathToModMaterial)as Texture2D;
		
		textureBuilder._alphaMask = textures.alphaMask;
		textureBuilder._rgbMask = textures.rgbMask;
		
		blinkColors = textures.defaulFloorColors;
		// Both start as the same default array.
		floorColors = textures.defaulFloorColors;
		
		speakerColors = new Color[3];
		speakerColors[0] = textures.defaultRed;
		speakerColors[1] = textures.defaultGreen;
		speakerColors[2] = textures.defaultBlue;
		
		textureBuilder.readTextures();
		
		if (colorsChanged != null) 
		{
			colorsChanged();
		}
		
		Game.trackLoadedFirstTimeEvent += OnCleanRestart;
	}
	
	void OnDestroy()
	{
		Game.trackLoadedFirstTimeEvent -= OnCleanRestart;
	}
	
	void OnCleanRestart()
	{
		PartyPalette p = LevelPlayData.lastSelectedParty.palette;
		
		// Without a palette, the colours already in place stay.
		if(p == null) return;
		
		// Rebuilding happens only when the palette differs from the one last applied.
		if(p != current)
		{
			
			current = p;
		
			// Both masks are needed to replace the defaults; one alone falls back to both
			// defaults.
			if(current.alphaMask != null && current.rgbMask != null)
			{
				textureBuilder._rgbMask = current.rgbMask;
				textureBuilder._alphaMask = current.alphaMask;
			}
			else
			{
				textureBuilder._alphaMask = textures.alphaMask;
				textureBuilder._rgbMask = textures.rgbMask;	
			}
			
			// Palette speaker colours are used only when there are exactly three.
			if(current.speakerColors != null && current.speakerColors.Count == 3)
			{
				// Fog uses a fifth of the first speaker colour; all four channels are scaled, so
				// (1, 0.5, 0, 1) becomes (0.2, 0.1, 0, 0.2).
				RenderSettings.fogColor = current.speakerColors[0] * 0.2f;
				
				textureBuilder._SWColor1 = current.speakerColors[0];
				textureBuilder._SWColor2 = current.speakerColors[1];
				textureBuilder._SWColor3 = current.speakerColors[2];
				speakerColors = current.speakerColors.ToArray();
				
				textureBuilder.ApplyColorMask();
			}
			else
			{
				RenderSettings.fogColor = textures.defaultRed * 0.2f;

				textureBuilder._SWColor1 = textures.defaultRed;
				textureBuilder._SWColor2 = textures.defaultGreen;
				textureBuilder._SWColor3 = textures.defaultBlue;
				speakerColors = new Color[] { textures.defaultRed, textures.defaultGreen, textures.defaultBlue };
				
				textureBuilder.ApplyColorMask();
			}
			
			if(current.floorColors != null && current.floorColors.Count > 0)
			{
				// Only blinkColors takes the palette's floor colours; floorColors keeps the
				// default set.
				blinkColors = current.floorColors.ToArray();
			}
			else
			{
				blinkColors = textures.defaulFloorColors;
			}
			
			if (colorsChanged != null)
			{
				colorsChanged();
			}
		}
	}
}
