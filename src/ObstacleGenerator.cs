/*
 * A sub-generator that lays obstacleCount one-unit items along Z with spacing between them and
 * records startZ and endZ. randomizeValues picks a ceiled spacing and a count, and
 * forceCountAfterSpacing can instead fit the count to a length.
 */
using UnityEngine;

public class ObstacleGenerator : GeneratorPrime.SubGenerator
{
	public GameObject[] prefabs;
	public int obstacleCount;

	public int obstacleCountMin = 1;
	public int obstacleCountMax = 1;

	public float spacingMin = 17.5f;
	public float spacingMax = 30f;

	public float spacing = 20f;

	public override void randomizeValues ()
	{
		spacing = Mathf.Ceil (RandomValvorio.Range (spacingMin, spacingMax));
		obstacleCount = RandomValvorio.Range (obstacleCountMin, obstacleCountMax);
	}
	/// <summary>
	/// Adds one unit, then a spacing, alternately, until the allowance is reached. Call it after
	/// spacing is set. With spacing 10 and allowance 43, it stops at a total of 44 with 4 items.
	/// </summary>
	public void forceCountAfterSpacing (float _totalLengthAllowance = 50f)
	{
		float length = 1;
		float total = 0;

		obstacleCount = 0;

		int evenOdd = 0;
		while (total < _totalLengthAllowance) {
			if (evenOdd % 2 == 1) {
				total += spacing;
			} else {
				total += length;
				obstacleCount++;
			}
			evenOdd += 1;
		}
	}

	public override void generate (float _startZ, Transform _generatedObjectParent, bool _doInstantiate)
	{
		startZ = _startZ;
		float lastZ = startZ;

		int prefabSelectCount = prefabs.Length;
		for (int i = obstacleCount; i > 0; i--) {
			// No spacing is added before the first item, so a run measures count +
			// (count-1)*spacing.
			if (i < obstacleCount) {
				lastZ += spacing;
			}
			if (_doInstantiate == true) {
				GameObject prefab = 
					prefabs[RandomValvorio.Range(0, prefabSelectCount)];
				
				// X is always 0; the prefab's own height and rotation are kept.
				Vector3 pos = new Vector3 (0f, prefab.transform.position.y, lastZ);

				GameObject o = (GameObject)GameObject.Instantiate (prefab, pos, prefab.transform.rotation);
				o.transform.parent = _generatedObjectParent;
			}
			lastZ += 1;
		}
		endZ = lastZ;
	}
}
