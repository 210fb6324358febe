/*
 * Reserves a stretch of empty track. generate places nothing and only sets endZ to spacing units
 * past the start; randomizeValues draws spacing and rounds it up.
 */
using UnityEngine;

public class EmptyGenerator : GeneratorPrime.SubGenerator {
    public float spacingMin = 20;
    public float spacingMax = 20;
    public float spacing = 20;

    public override void randomizeValues()
    {
        spacing = Mathf.Ceil(RandomValvorio.Range(spacingMin, spacingMax));
    }

    public override void generate(float _startZ, Transform _generatedObjectParent, bool _doInstantiate)
    {
        startZ = _startZ;
        endZ = startZ + spacing;
    }
}
