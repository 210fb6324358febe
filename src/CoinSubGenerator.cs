/*
 * Lays out a straight row of coin prefabs along z as a GeneratorPrime.SubGenerator. The coin count
 * and gap come either from randomizeValues, or from forceCountAfterSpacing, which fits the count
 * into a length budget. generate then places the row from a start z and records startZ and endZ;
 * each coin takes 1 unit of z and neighbouring coins are spacing apart.
 */
using UnityEngine;

public class CoinSubGenerator : GeneratorPrime.SubGenerator {
    public GameObject[] prefabs;

    public int obstacleCount = 0;
    public int obstacleCountMin = 1;
    public int obstacleCountMax = 1;

    public float spacingMin = 17.5f;
    public float spacingMax = 30f;
    public float spacing = 20;

    public override void randomizeValues()
    {
        // Rounded up to whole units, e.g. 17.8 becomes 18.
        spacing = Mathf.Ceil(RandomValvorio.Range(spacingMin, spacingMax));
        obstacleCount = RandomValvorio.Range(obstacleCountMin, obstacleCountMax);
    }

    // Used to limit amounts of levels and use a new coin in every level
    public void forceCountAfterSpacing(float _totalLengthAllowance = 50)
    {
        float avgBonusSpacing = 1;
        float totalLengthSoFar = 0;
        obstacleCount = 0;
        // Even steps add a coin of length 1 and odd steps add a gap. For an allowance of 50 and
        // spacing 20 the total runs 1, 21, 22, 42, 43, 63, which gives 3 coins. An allowance of 0
        // or less gives 0 coins.
        for (int i = 0; totalLengthSoFar < _totalLengthAllowance; i++)
        {
            if (i % 2 == 1)
            {
                totalLengthSoFar += spacing;
            }
            else
            {
                totalLengthSoFar += avgBonusSpacing;
                obstacleCount++;
            }
        }
    }

	public override void generate(float _startZ, Transform _generatedObjectParent, bool _doInstantiate)
	{
		startZ = _startZ;

		Vector3 position = new Vector3(0, 0, startZ);
		position.x = RandomValvorio.Range(-1, 1);
		float lastZ = startZ;

		int count = prefabs.Length;
		// Worked example: 3 coins, spacing 20, start 100. Coins land at z 100, 121 and 142, and
		// endZ is 143. The first coin gets no gap in front of it.
		for (int i = obstacleCount; i > 0; i--)
		{
			if (i < obstacleCount)
			{
				lastZ += spacing;
			}
			// With _doInstantiate false, only the z bookkeeping runs, so the row's length can be
			// measured without creating objects.
			if (_doInstantiate)
			{
				GameObject prefab = prefabs[RandomValvorio.Range(0, count)];
                // Each coin keeps the height and rotation of its prefab and is placed at x 0.
                position = new Vector3(0, prefab.transform.position.y, lastZ);
                GameObject generatedObject = Object.Instantiate(prefab, position, prefab.transform.rotation) as GameObject;
				generatedObject.transform.parent = _generatedObjectParent;
			}
			lastZ += 1;
		}
        endZ = lastZ;
	}
}
