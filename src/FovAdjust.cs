/*
 * Widens the camera field of view with the player's z velocity.
 */
using UnityEngine;

public class FovAdjust : MonoBehaviour {
	
	[SerializeField]
	private float minFov;
	
	[SerializeField]
	private float maxFov;
	
	//60 -> 180
	float fovTarget = 60;
	float minValue = 20;
	float maxValue = 180;
	void Start () 
	{
		camera.fieldOfView = fovTarget;
	}
	
	void OnPreCull()
	{
		// Lerp factor is (zVelocity+20)/160 clamped to 0–1: -20 gives minFov, 60 the midpoint, 140
		// maxFov. The result is never below 60.
		fovTarget = Mathf.Max(Mathf.Lerp(minFov,maxFov,-(RunnerPlayer.zVelocity + minValue) / (minValue - maxValue)),60f);
		// Moves at most 25 degrees per second.
		camera.fieldOfView = Mathf.MoveTowards(camera.fieldOfView,fovTarget,Time.deltaTime * 25f);
		
	}
}
