/*
 * Maps a relative 0–1 position to a Y–Z world point through the curve, scaled by worldSize.
 */
using UnityEngine;


public class BackgroundCurve : MonoBehaviour {

	[SerializeField]
	AnimationCurve curve;
	public float worldSize;


	public Vector3 getPoint(float relative)
	{
		float _height = curve.Evaluate(relative);

		return new Vector3(0, _height * worldSize, relative * worldSize);
	}
}
