/*
 * Bridges the serialized prefab lists to a BinaryLevelGen. generate builds one configured with the
 * obstacle and coin prefabs and lets it lay out the level from the given position. It then pushes
 * the generator's coin count into the GeneratorLevelParent on the root as the coin target.
 * SubGenerator is the base for pieces that measure a z span from startZ to endZ.
 */
using UnityEngine;

public class GeneratorPrime : GeneratorObject {

    public GameObject[] coinPrefabs;

    public bool instantiateObjects = false;

    public BinaryLevelGen createBinaryLevelGenerator()
    {
        BinaryLevelGen generator = new BinaryLevelGen();
        generator.obstaclePrefabs = prefabTargets;
        generator.coinPrefabs = coinPrefabs;
        generator.instantiateObjects = instantiateObjects;
        return generator;
    }

    public override Vector3 generate(Vector3 _input, Transform _parent)
    {
        BinaryLevelGen generator = createBinaryLevelGenerator();
        Vector3 outputPosition = generator.generate(_input, _parent);
        GeneratorLevelParent parent = this.transform.root.GetComponent<GeneratorLevelParent>();
        // This runs inside GeneratorLevelParent.generate, after Awake has already set the target
        // from LevelPlayData, so this count replaces it. The root object must carry a
        // GeneratorLevelParent.
        parent.targetCoinCount = generator.coinCount;
        return outputPosition;
    }

	public class SubGenerator {

		public float startZ, endZ;

        public float getLength()
        {
            // Meaningful only after generate has set both ends.
            return endZ - startZ;
        }

        public virtual void randomizeValues()
        {

        }

        public virtual void generate(float _startZ, Transform _generatedObjectParent, bool _doInstantiate)
        {

        }
	}
}
