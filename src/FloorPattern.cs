/*
 * Pattern step that turns each of the painter's three colour channels on or off.
 */
using UnityEngine;

public class FloorPattern : PatternComponent {

	public bool red;
	public bool green;
	public bool blue;
	
	public override void set(FloorColorPainter _painter)
	{
		_painter.setChannels(red,green,blue);
	}
}
