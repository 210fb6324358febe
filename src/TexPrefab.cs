/*
 * Holds a default palette: mask textures, three speaker colours and floor colours.
 */
using UnityEngine;

public class TexPrefab : MonoBehaviour {
	
	public Texture2D rgbMask;
	public Texture2D alphaMask;
	public Texture2D defaultModTex;
	
	public Color defaultRed;
	public Color defaultGreen;
	public Color defaultBlue;
	
	public Color[] defaulFloorColors;
}
