/*
 * Holds three floor colours (white at start) and three channel switches. paint pushes them to the
 * material as _ColorR, _ColorG and _ColorB, with off standing in for each disabled channel.
 * setColors and setChannels only store their values, so nothing shows until paint runs.
 */
using UnityEngine;

public class FloorColorPainter : MonoBehaviour {

	public Material targetMaterial;
	
	public Color red {get;private set;}
	public Color green {get;private set;}
	public Color blue {get;private set;}
	public Color off;
	private bool redChannel;
	private bool greenChannel;
	private bool blueChannel;
	private static int colorIndex;
	
	void Awake()
	{
		red = Color.white;
		green = Color.white;
		blue = Color.white;
	}
	
	public void setTex(Texture2D _tex)
	{
		targetMaterial.mainTexture = _tex;
	}
	
	public void setColors(Color _color,Color _color2,Color _color3)
	{
		red = _color;
		green = _color2;
		blue = _color3;
	}
	
	public void setChannels(bool _red,bool _green,bool _blue)
	{
		redChannel = _red;
		greenChannel = _green;
		blueChannel = _blue;
	}

	public void paint()
	{
		Color r;
		if(redChannel)
		r = red;
		else
		r = off;
		
		targetMaterial.SetColor("_ColorR",r);
		
		if(greenChannel)
		r = green;
		else
		r = off;
		
		targetMaterial.SetColor("_ColorG",r);
		
		if(blueChannel)
		r = blue;
		else
		r = off;
		
		targetMaterial.SetColor("_ColorB",r);
	}
	
	
	/// <summary>
	/// One index shared by every caller, advanced before reading: with four colours and index 0,
	/// calls return entries 1, 2, 3, 0. An empty floorColors array throws on the modulo.
	/// </summary>
	public static Color getNext()
	{
		
		colorIndex++;
		colorIndex %= LevelColors.floorColors.Length;
		
		return LevelColors.floorColors[colorIndex];
	}

}
