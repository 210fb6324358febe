/*
 * Recolours a mask texture and puts the result on a list of materials. Each pixel of the RGB mask
 * becomes a weighted sum of three swatch colours, which is then blended with the alpha mask pixel
 * by that pixel's alpha. readTextures must run first, because ApplyColorMask and resetToMainTex
 * read the pixel arrays it caches.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildTextureFromColors : MonoBehaviour {

	public Texture2D _alphaMask;
	public Texture2D _rgbMask;
	public Color _SWColor1;
	public Color _SWColor2;
	public Color _SWColor3;
	
	public Texture2D finalTex;
	
	public List<Material> targetMaterials;
	
	private Color32[] alphaMaskColors;
	private Color[] rgbMaskColors;
	private Color[] finalColors;
	
	void Awake()
	{
		// Replaces any list set in the inspector, so materials have to be added after the
		// component exists.
		targetMaterials = new List<Material>();
	}
	
	public void readTextures()
	{
		alphaMaskColors = _alphaMask.GetPixels32();
		rgbMaskColors = _rgbMask.GetPixels();
		// ApplyColorMask indexes both arrays by the alpha mask's pixel count, so the RGB mask
		// needs at least that many pixels.
		finalColors = new Color[alphaMaskColors.Length];
	}
	
	public void ApplyColorMask()
	{
		for (int i = 0; i < alphaMaskColors.Length; i++)
		{
			finalColors[i] = getColor(alphaMaskColors[i],rgbMaskColors[i]);
		}
		
		finalTex = new Texture2D(_alphaMask.width,_alphaMask.height);
		finalTex.SetPixels(finalColors);
		finalTex.Apply();
		
		// On low quality the result shrinks to 128x128 with anisotropic filtering off; other
		// levels keep full size at anisotropic level 12.
		if(RunnerQuality.currentLevel == RunnerQuality.QualityLevel.low)
		{
			TextureScale.Bilinear(finalTex, 128, 128);
			finalTex.anisoLevel = 0;
			finalTex.Apply();
		}
		else
		{
			finalTex.anisoLevel = 12;
			finalTex.Apply();
		}
		
		for(int i = 0;i<targetMaterials.Count;i++)
		{
			targetMaterials[i].SetTexture("_MainTex",finalTex);
		}
	}
	
	public void resetToMainTex()
	{
		// On low quality ApplyColorMask scaled the texture down; the mask's pixels need its full size.
		finalTex.Resize(_alphaMask.width,_alphaMask.height);
		// Writes the alpha mask's own pixels back, dropping the swatch recolouring.
		finalTex.SetPixels32(alphaMaskColors);
		finalTex.Apply();
		
		for(int i = 0;i<targetMaterials.Count;i++)
		{
			targetMaterials[i].SetTexture("_MainTex",finalTex);
		}
	}
	
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.X))
		{
			Debug.Log("set leveles");
			for(int i = 0;i<targetMaterials.Count;i++)
			{
				targetMaterials[i].SetTexture("_MainTex",finalTex);
			}
		}
	}
	
	
	Color getColor(Color alpahMaskPixel,Color rgbMaskPixel)
	{
		rgbMaskPixel = rgbMaskPixel.r * _SWColor1 + rgbMaskPixel.g * _SWColor2 + rgbMaskPixel.b * _SWColor3;
		
		float alphaValue = alpahMaskPixel.a / 1f;
		rgbMaskPixel = alpahMaskPixel * alphaValue + (1f - alphaValue) * rgbMaskPixel;
		// The blend is applied twice, so the mask pixel's weight is 1-(1-a)^2: a = 0.5 gives 0.75
		// mask pixel and 0.25 mixed colour, a = 0 the mixed colour only, a = 1 the mask pixel
		// only.
		return rgbMaskPixel * (1f-alphaValue) + alpahMaskPixel * (alphaValue);
	}
}
