/*
 * Lays out a course along Z in alternating blocks, obstacle runs and fixed 100-unit empty gaps,
 * starting at the input Z and stopping before the absolute Z of 500 would be passed. Each block is
 * a sub-generator that is configured, randomized, then told to generate at the current end, and
 * its endZ becomes the next start. After a trailing gap is dropped, the remaining length decides
 * the ending: a lone gap when 70 units or fewer remain, otherwise a pre-finale gap, a coin run and
 * a 45-unit finale gap. The returned vector keeps the input X and Y and carries the final Z.
 */
using UnityEngine;
using static GeneratorPrime;
using System.Collections.Generic;

public class BinaryLevelGen
{
	/// <summary>
	/// Coin prefabs feed only the coin run in the finale; obstacle prefabs feed the alternating
	/// obstacle runs.
	/// </summary>
	public GameObject[] coinPrefabs;
	public GameObject[] obstaclePrefabs;
	/// <summary>
	/// Passed to every sub-generator. When false, ObstacleGenerator still advances Z without
	/// spawning anything, so the layout can be measured without building it.
	/// </summary>
	public bool instantiateObjects = false;

	/// <summary>
	/// Reset to zero on each call and set only when the full three-part finale is built.
	/// </summary>
	public int coinCount;

	public BinaryLevelGen ()
	{

	}

	public Vector3 generate (Vector3 _input, Transform _parent)
	{
		coinCount = 0;

		// The limit is an absolute Z and not a length from the input. An input Z of 500 or more
		// skips the loop entirely.
		float totalLength = 500;
		float lastZ = _input.z;

		List<SubGenerator> subs = new List<SubGenerator>();
		SubGenerator c;
		float lengthLeft = totalLength - lastZ;

		while (lastZ < totalLength) {
			lengthLeft = totalLength - lastZ;
			// Even list positions get obstacles and odd ones get gaps, so the sequence always
			// opens with an obstacle run.
			if (subs.Count % 2 == 1) {
				EmptyGenerator e = new EmptyGenerator ();
				e.spacingMin = 100;
				e.spacingMax = 100;
				e.randomizeValues ();
				if (lengthLeft < e.spacing) {
					Debug.Log("empty break");
					break;
				}
				subs.Add (e);
				Debug.Log ("Empty +" + e.spacing);
			} else {
				ObstacleGenerator o = new ObstacleGenerator ();
				o.prefabs = obstaclePrefabs;
				o.obstacleCountMin = 4;
				o.obstacleCountMax = 12;
				o.spacingMin = 17.5f;
				o.spacingMax = 30f;
				o.randomizeValues();
				// This matches ObstacleGenerator.generate, which uses one unit per obstacle plus
				// the spacing between obstacles. For example, 4 obstacles at spacing 20 give 4 +
				// 3*20 = 64.
				float projectedLength = o.obstacleCount * 1 + (o.obstacleCount - 1) * o.spacing;
				if (lengthLeft < projectedLength) {
					Debug.Log("obstacle break, would have been " + projectedLength + " units long and ended at Z " + (lastZ + projectedLength));
					break;
				}
				subs.Add (o);
				Debug.Log ("Obstacles +" + ((o.obstacleCount - 1) * o.spacing + o.obstacleCount * 1));
			}

			c = subs [subs.Count - 1];
			c.generate (lastZ, _parent, instantiateObjects);
			lastZ = c.endZ;
			Debug.Log ("+" + (c.endZ - c.startZ) + " = " + lastZ);
		}

		// A trailing gap is dropped and lastZ is wound back, so the finale follows the last
		// obstacle run directly. With nothing laid out the finale starts at the input Z.
		if (subs.Count > 0 && subs [subs.Count - 1] is EmptyGenerator) {
			lastZ -= ((EmptyGenerator)subs [subs.Count - 1]).spacing;
			subs.RemoveAt (subs.Count - 1);
			Debug.Log ("Removing empty at end, new LastZ " + lastZ);
		}

		lengthLeft = totalLength - lastZ;

		Debug.Log ("Looking at finale, units remaining: " + lengthLeft);

		// A short remainder becomes one gap of at least 50 units, which can end past 500. With 20
		// units left, the gap is 50 and ends 30 past the limit.
		if (lengthLeft > 0 && lengthLeft <= 70) {
			EmptyGenerator final = new EmptyGenerator ();
			float minLength = 50;
			if (lengthLeft < minLength) {
				final.spacing = minLength;
			} else {
				final.spacing = lengthLeft;
			}

			final.generate (lastZ, _parent, instantiateObjects);
			lastZ = final.endZ;

			Debug.Log ("NO finale: " + lengthLeft + " units remain. LastZ: " + lastZ);
		} else if (lengthLeft > 0){
			EmptyGenerator finale = new EmptyGenerator ();
			finale.spacing = 45;
			// Worked case: 100 units left. The finale takes 45, leaving 55. A pre-finale of 12
			// leaves 43, and a coin spacing of 10 gives 4 coins measuring 34. The spare 9 is added
			// to the pre-finale, so 21 + 34 + 45 = 100.
			lengthLeft -= finale.spacing;

			EmptyGenerator preFinale = new EmptyGenerator ();
			preFinale.spacingMin = 10;
			preFinale.spacingMax = Mathf.Max(0.25f * lengthLeft, preFinale.spacingMin);
			preFinale.randomizeValues ();
			lengthLeft -= preFinale.spacing;

			Debug.Log ("Prefinale min/max/selected: "+preFinale.spacingMin+"/"+preFinale.spacingMax + "/"+preFinale.spacing);
			Debug.Log ("Remaining for mid finale: " + lengthLeft);

			ObstacleGenerator midFinale = new ObstacleGenerator ();
			midFinale.prefabs = coinPrefabs;
			midFinale.spacingMin = 5;
			midFinale.spacingMax = 12.5f;
			midFinale.randomizeValues ();
			midFinale.forceCountAfterSpacing (lengthLeft);
			
			float projectedLength = midFinale.obstacleCount * 1 + (midFinale.obstacleCount - 1) * midFinale.spacing;
			lengthLeft -= projectedLength;

			// The coin run only overshoots its allowance by less than one unit, so a negative
			// value is left alone. A positive spare is added to the pre-finale so the three parts
			// end exactly at the limit.
			if (lengthLeft > 0) {
				preFinale.spacing += lengthLeft;
			}
			preFinale.generate (lastZ, _parent, instantiateObjects);
			lastZ = preFinale.endZ;
			midFinale.generate (lastZ, _parent, instantiateObjects);
			lastZ = midFinale.endZ;
			finale.generate (lastZ, _parent, instantiateObjects);
			lastZ = finale.endZ;

			float preFinaleLength = preFinale.endZ - preFinale.startZ;
			float midFinaleLength = midFinale.endZ - midFinale.startZ;
			float finaleLength = finale.endZ - finale.startZ;
			float totalFinale = preFinaleLength + midFinaleLength + finaleLength;

			Debug.Log ("Finale: " + preFinaleLength + " + " + midFinaleLength + " + " + finaleLength + " = " + totalFinale);

			coinCount = midFinale.obstacleCount;
		}
		Debug.Log ("LastZ " + lastZ);
		return new Vector3 (_input.x, _input.y, lastZ);
	}
}
