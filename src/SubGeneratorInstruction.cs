/*
 * A serializable pairing of a generator object with a count.
 */
using UnityEngine;

[System.Serializable]
public struct SubGeneratorInstruction {

	public int count;
	public GeneratorObject generator;

	public SubGeneratorInstruction(int _count, GeneratorObject _object){
		generator = _object;
		count = _count;
	}
}
