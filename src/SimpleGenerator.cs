/*
 * Spawns a random prefab on the centre line at input Z plus a fixed and random lead, runs its
 * pre-initialize components, and optionally registers stars. It returns a Z advanced past the
 * object's length and a fixed and random trailing gap.
 */
using UnityEngine;

public class SimpleGenerator : GeneratorObject
{
	public float offsetBefore;
	public float maxOffsetAddition = 0f;
	public float offsetAfter;
	public float maxOffsetAfterAddition;
	public override Vector3 generate (Vector3 input, Transform parent)
	{
		GameObject instance = ResourcesHelper.InstantiateAndParent(prefabTargets[RandomValvorio.Range(0, prefabTargets.Length)], parent);
        // X and Y are zeroed, so placement and the returned position lie on the centre line.
        input.y = 0;
        input.x = 0;
		input.z += offsetBefore;
		input.z += RandomValvorio.Range (0f, maxOffsetAddition);
		instance.transform.position = input;
        // Runs before star registration and the length lookup, so both see the instance after its
        // pre-initialize components ran.
        GeneratorObject.runPreInitializeComponents(instance);
		if (shoudGenerateStars) {
			StarGenerator.createStarGenerator(instance.transform, instance);
		}
		input.z += ObjectLength.getLengthFrom(instance);
		input.z += offsetAfter;
		input.z += RandomValvorio.Range (0f, maxOffsetAfterAddition);
		return input;
	}
}
