/*
 * Places _count coins in a line along Z with one random step drawn once, so the gaps are equal.
 * Each coin gets a random lane on X and a height of 0.5, and the position of the last coin is
 * returned.
 */
using UnityEngine;

public class LevelEndStarGenerator : MonoBehaviour
{
	public Vector3 generate(int _count, Vector3 _input, Transform _parent)
	{
		int randomOffset = RandomValvorio.Range (7, 10) ;
		Vector3 pos = _input;
		GameObject prefab = StarGenerator.prefab;

		for (int i = 0; i < _count; i++) {
			pos.z += randomOffset;
			pos.x = RandomValvorio.Range (-1, 2);
			pos.y = 0.5f;
			GameObject star = (GameObject)Instantiate (prefab);
			star.transform.parent = _parent;
			star.transform.position = pos;
		}
		return pos;
	}
}
