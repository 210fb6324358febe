/*
 * On Awake, randomly swaps the world positions of the serialized targets among themselves, so each
 * target ends up at a spot that one of them held before.
 */
using UnityEngine;

public class BoxShuffle : MonoBehaviour {

	[SerializeField]Transform[] shuffleTargets;

	public void Awake() {
		shuffle();
	}

	void shuffle() {

		Vector3[] positions = new Vector3[shuffleTargets.Length];

		for (int i = 0; i < shuffleTargets.Length; i++)
		{
			positions[i] = shuffleTargets[i].position;
		}
		positions = ArrayTools.shuffle<Vector3>(positions);

		for (int i = 0; i < shuffleTargets.Length; i++)
		{
			shuffleTargets[i].position = positions[i];
		}
	}
}
