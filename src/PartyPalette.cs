using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PartyPalette 
{
	public string name;
	public Color partyThemeColor;
	public List<Color> floorColors; //colors from the top of the floor gradient to the bottom (killyPlane)
	public List<Color> speakerColors; //[0] = active, [1] = inactive
    public Texture2D rgbMask;
    public Texture2D alphaMask;

	/// <summary>
	/// A black theme colour falls back to the active speaker colour, so speakerColors must have at
	/// least one entry.
	/// </summary>
	public Color getSafeThemeColor()
	{
		string stringValue = partyThemeColor.ToHex();
		if( string.Equals( stringValue, "000000"))
		{
			return speakerColors[0];
		}
		else
		{
			return partyThemeColor;
		}
	}
}
