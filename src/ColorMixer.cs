/*
 * Sets a floor painter's three colours on each use. It starts from the painter's current colours,
 * optionally replaces some with the next entries of the shared floor colour cycle, then may rotate
 * the three. FloorRhythmPattern keeps applying steps within one beat while a step's skip flag is
 * set.
 */
using UnityEngine;

public class ColorMixer : PatternComponent {

	private enum RequestColors
	{
		none,
		singleColor,
		dual,
		all
		
	}
	private enum MixStyles
	{
		none,
		shiftLeft,
		shiftRight
	}

	private Color color1;
	private Color color2;
	private Color color3;
	
	
	[SerializeField]
	private MixStyles mix;
	[SerializeField]
	private RequestColors colors;
	
	public bool continueToNext;
	
	void Awake()
	{
		// Copies the inspector flag into the base class's skip, which the rhythm pattern reads to
		// chain to the next step.
		skip = continueToNext;
	}
	
	public override void set(FloorColorPainter _painter)
	{
		readColors(_painter);
		advanceColors();
		_painter.setColors(color1,color2,color3);
	}
	
	void readColors(FloorColorPainter _painter)
	{
		color1 = _painter.red;
		color2 = _painter.green;
		color3 = _painter.blue;
		
		// Each getNext call moves the shared cycle one step, so "all" takes three new colours and
		// "dual" takes two, repeating the first.
		switch(colors)
		{
			case RequestColors.all:
				color1 = FloorColorPainter.getNext();
				color2 = FloorColorPainter.getNext();
				color3 = FloorColorPainter.getNext();
				break;
			case RequestColors.singleColor:
				color1 = FloorColorPainter.getNext();
				color2 = color1;
				color3 = color1;
				break;
			case RequestColors.dual:
				color1 = FloorColorPainter.getNext();
				color2 = FloorColorPainter.getNext();
				color3 = color1;
				break;
			default:
				break;
		}
		
	}
	
	void advanceColors()
	{
		switch(mix)
		{
			// Rotates (A,B,C) to (B,C,A); shiftRight gives (C,A,B).
			case MixStyles.shiftLeft:
				Color tmp = color1;
				color1 = color2;
				color2 = color3;
				color3 = tmp;
				break;
			case MixStyles.shiftRight:
				tmp = color3;
				color3 = color2;
				color2 = color1;
				color1 = tmp;
				break;
			default:
				break;
		}
	}
}
