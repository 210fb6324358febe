/*
 * Converts a movement speed to an Animator parameter and back, using a clip length and two
 * playback speeds tied to two speed thresholds.
 */
using UnityEngine;

public class LerpAnimationSpeed : MonoBehaviour
{
	[SerializeField]
	private float clipLength;
	
	[SerializeField]
	private float speedA;
	[SerializeField]
	private float speedB;

	[SerializeField]
	private float thresholdA;
	[SerializeField]
	private float thresholdB;

	/// <summary>
	/// Converts the speed to length. Assumes we're playing the clip in reverse speed.
	/// </summary>
	public float SpeedToLength(float parameter)
	{
		float lengthSlow = clipLength / speedA;
		float lengthFast = clipLength / speedB;
		
		// Lerp clamps, so speeds below thresholdA act as speedA and speeds above thresholdB act as
		// speedB. With clip 1, speeds 1 and 2, thresholds 0 and 10, an input of 5 gives playback
		// 1.5, length 0.667 and a result of 6.67.
		float lerpSpeed  = (parameter - thresholdA) / (thresholdB - thresholdA);
		lerpSpeed = Mathf.Lerp(speedA, speedB, lerpSpeed);
		
		float newLength = clipLength / lerpSpeed;
		float invLerpMatch = Mathf.InverseLerp(lengthSlow, lengthFast, newLength);
		
		float finalLength = invLerpMatch * (thresholdB - thresholdA);
		return finalLength;
	}

	public float LengthToSpeed(float parameter)
	{
		float lengthSlow = clipLength / speedA;
		float lengthFast = clipLength / speedB;

		// Inverse of SpeedToLength: 6.67 with the same settings gives length 0.667, playback 1.5
		// and back to 5.
		float lerpSpeed = parameter / (thresholdB - thresholdA);

		float newLength = Mathf.Lerp(lengthSlow, lengthFast, lerpSpeed);
		float lengthToSpeed = clipLength / newLength;
		float invLerpLength = Mathf.InverseLerp(speedA, speedB, lengthToSpeed);

		return invLerpLength * (thresholdB - thresholdA) + thresholdA;
	}
}
