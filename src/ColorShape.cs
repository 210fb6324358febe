/*
 * Recolours the line on every beat, stepping through randomColors in order, and after seven beats
 * reports completion and starts over.
 */
using UnityEngine;

public class ColorShape : Shape
{
	public Color32[] randomColors;
	
	private int beatCount = 0;
	public override void prepare ()
	{
		beatCount = 0;
	}

	public override void DrawBeat (LinePaint _line)
	{
		_line.SetColor(randomColors[beatCount % randomColors.Length]);
		beatCount++;
		if (beatCount > 6)
		{
			completeShape();
			beatCount = 0;
		}
	}
	
	public override void clear ()
	{
		base.clear();
	}
}
