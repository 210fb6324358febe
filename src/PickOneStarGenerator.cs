/*
 * On its first Initialize, keeps one randomly chosen star generator and deactivates the rest, then
 * drops the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickOneStarGenerator : PreInitializeComponent
{
	public List<StarGenerator> starGenerators;

	public override void Initialize ()
	{
		if (!initialized) {
			int index = RandomValvorio.Range (0, starGenerators.Count);
			
			// Removing the chosen one first exempts it from the deactivation loop.
			starGenerators.RemoveAt (index);

			for (int i = 0; i < starGenerators.Count; i++) {
				starGenerators [i].deactivate ();
			}
			starGenerators = null;

			base.Initialize ();
		}
	}
}
