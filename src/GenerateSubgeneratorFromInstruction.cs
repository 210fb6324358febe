/*
 * Runs each instruction's generator count times, in array order. Each call's output position feeds
 * the next, so the pieces follow one another along the track.
 */
using UnityEngine;

public class GenerateSubgeneratorFromInstruction : GeneratorObject {

	public SubGeneratorInstruction[] generators;

	public override Vector3 generate(Vector3 input, Transform parent) {

		for (int i = 0; i < generators.Length; i++)
		{
			SubGeneratorInstruction instruction =  generators[i];

			for (int j = 0; j < instruction.count; j++)
			{
				input = instruction.generator.generate(input, parent);
			}
		}
		return input;
	}
}
