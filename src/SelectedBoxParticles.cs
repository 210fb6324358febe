/*
 * Component whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class SelectedBoxParticles : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	
}
