using UnityEngine;
using System;

public class FloorRhythmPattern : MonoBehaviour {

	private enum RequestColors
	{
		none,
		singleColor,
		dual,
		all
	}

	public FloorColorPainter painter;
	public int measures = 1;
	
	[SerializeField]
	private int loopFrom;
	
	private int index;
	private int currentMeasure;
	
	[SerializeField]
	private PatternComponent[] patterns;
	
	
	public static event Action patternComplete;
	
	private PatternComponent current;
	
	void OnEnable()
	{
		clear();
	}
	
	public void clear()
	{
		index = 0;
		currentMeasure = 0;
	}
	
	public void onBeat()
	{
		//make pattern
		
		
		bool shouldContinue = true;
		// Applies steps until one without skip or the array end, so skip steps share a beat with
		// the step after them.
		while(shouldContinue)
		{
			index++;
			current = patterns[index-1];
			current.set(painter);
			
			//if was skippable, continue loop
			//if without skip, leave the loop
			shouldContinue = current.skip && !(index == patterns.Length);
		}
		
		
		//when pattern finished
		if(index == patterns.Length)
		{
			currentMeasure++;
			//end of measure
			if(currentMeasure == measures)
			{
				//pattern finished
				patternComplete();
			}
			else
			{
				// Later measures restart at loopFrom. After the last measure, index stays at the
				// end until clear() resets it.
				index = loopFrom;
			}
		}
	}
}
