/*
 * Shifts the transform once by a random integer offset per axis within the min and max bounds, in
 * local or world space.
 */
using UnityEngine;

public class RandomizePosition : PreInitializeComponent
{
	public IntVector3 	minValues;
	public IntVector3 	maxValues;
	public bool			local;

	public override void Initialize ()
	{
		if (!initialized) {
			Vector3 rand = new Vector3(
			                           RandomValvorio.Range(minValues.x,maxValues.x),
			                           RandomValvorio.Range(minValues.y,maxValues.y),
			                           RandomValvorio.Range(minValues.z,maxValues.z));
			// local applies the offset to localPosition relative to the parent; otherwise it is
			// applied in world space.
			if (local) {
				transform.localPosition = transform.localPosition + rand;
			} else {
				transform.position = transform.position + rand;
			}

			base.Initialize ();
		}
	}
}
