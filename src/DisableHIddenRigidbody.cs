/*
 * Keeps a rigidbody asleep at start with one solver iteration, and puts it back to sleep when it
 * leaves view behind the player.
 */
using UnityEngine;

public class DisableHIddenRigidbody : MonoBehaviour {

	void Awake()
	{
		rigidbody.Sleep();
		rigidbody.solverIterationCount = 1;
	}
	
	void OnBecameInvisible()
	{
		if(transform.position.z < RunnerPlayer.zPosition)
		{
			rigidbody.Sleep();
		}
		
	}
}
