/*
 * Deactivates its object once it lies at least 5 units behind the player on z, checking every half
 * second after a random start delay.
 */
using UnityEngine;
using System.Collections;

public class DeactivateWhenZSmallerThanPlayer : MonoBehaviour {
	
	void OnEnable()
	{
		// The 0.2–0.5 s random delay staggers the checks of objects enabled in the same frame; in
		// edit mode no check runs.
		if(Application.isPlaying)
		StartCoroutine(zTest(Random.Range(0.2f,0.5f)));
	}
	
	void OnDisable()
	{
		// Stopping here means a later enable starts a fresh check.
		StopAllCoroutines();
	}
	
	IEnumerator zTest(float randomDelay)
	{
		yield return new WaitForSeconds(randomDelay);
		
		
		while(transform.position.z > RunnerPlayer.zPosition - 5f)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		gameObject.SetActive(false);
	}
}
