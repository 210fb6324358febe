/*
 * On Awake, picks one target at random, with the upper bound exclusive, and creates a TntBox at
 * its transform.
 */
using UnityEngine;
using System;

public class RandomizedTnt : MonoBehaviour 
{
	[SerializeField]
	private GameObject[] targets;

	private void Awake()
	{
		int index = UnityEngine.Random.Range( 0, targets.Length);
		TntBox.create(targets[index].transform);
	}
}
