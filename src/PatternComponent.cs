/*
 * Base for floor pattern steps: set does nothing unless overridden, and skip chains steps within
 * one beat.
 */
using UnityEngine;

public class PatternComponent : MonoBehaviour {

	[HideInInspector]
	public bool skip;
	
	public virtual void set(FloorColorPainter _painter)
	{
		
	}
}
