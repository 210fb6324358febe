/*
 * On each call, delegates to one generator picked at random from subGenerators and returns that
 * generator's moved position.
 */
using UnityEngine;

public class GenerateSubGenerator : GeneratorObject {

	public GeneratorObject[] subGenerators;

	GeneratorObject current;
	public override Vector3 generate(Vector3 input, Transform parent) {
		
		current = subGenerators[RandomValvorio.Range(0, subGenerators.Length)];
		
		return current.generate(input, parent);
	}
}
