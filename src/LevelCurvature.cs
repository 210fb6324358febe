/*
Generates a AnimationCurve(ease curve) for a giving max time for use in mapping position
*/
using UnityEngine;

public class LevelCurvature : MonoBehaviour {
	
	public AnimationCurve horizontalMovement;
	public AnimationCurve verticalMovement;
	float minTimeOffset=5;
	float maxTimeOffset=10;
	float curveMultiPlier=20;

	float multiplier3D=2;

	public void generate(float length,float _minTimeOffset,float _maxTimeOffset){
		// Clamping keeps the key spacing at least 1, so the loop in createRandomKeys ends. For
		// example, length 30 with 0.5 and 50 gives a minimum of 1 and a maximum of 30.
		minTimeOffset=Mathf.Clamp(_minTimeOffset,1,length);
		maxTimeOffset=Mathf.Clamp(_maxTimeOffset,2,length);
		horizontalMovement=createRandomKeys(horizontalMovement,length);
		verticalMovement=createRandomKeys(verticalMovement,length);
	}

	AnimationCurve createRandomKeys(AnimationCurve _curve,float totalTime){
		// The passed curve is replaced rather than edited, and the new one starts with a key at
		// (0,0).
		_curve=new AnimationCurve();
		float counter =0;

		Keyframe endKey=new Keyframe(0,0);
		_curve.AddKey(endKey);

		// Keys come at random spacing with values in [-1,1], and the last one may land past
		// totalTime: with a total of 30, keys could fall at 9, 17, 26 and 33.
		while (counter<totalTime) {
			counter+=getDelay();
			Keyframe tempKey=new Keyframe(counter,getValue());
			_curve.AddKey(tempKey);
		}
		// The zero key is reused at totalTime, so the curve also reads 0 at the level's length.
		endKey.time=totalTime;
		_curve.AddKey(endKey);
		return _curve;

	}


	float getValue(){
		return Random.Range(-1f,1.0f);
	}

	float getDelay(){
		return Random.Range(minTimeOffset,maxTimeOffset);
	}

	public Vector2 getDelta2(float relativeTime,float relativeInViewDistance){
		// Gives the offset from the curve point at relativeTime to the one at
		// relativeInViewDistance, with both points scaled by 20.
		Vector2 nextPos=new Vector2(horizontalMovement.Evaluate(relativeInViewDistance),verticalMovement.Evaluate(relativeInViewDistance));
		nextPos*=curveMultiPlier;
		
		Vector2 currentPos=new Vector2(horizontalMovement.Evaluate(relativeTime),verticalMovement.Evaluate(relativeTime));
		currentPos*=curveMultiPlier;
		return nextPos-currentPos;
	}

	/// <summary>
	/// Gives the movement over the last delta of curve time, scaled by 20 and then by 2. For
	/// example, values 0.5 and 0.4 give 0.1*40 = 4.
	/// </summary>
	public Vector2 getDelta(float relativeTime,float delta){
		Vector2 currentPos=new Vector2(horizontalMovement.Evaluate(relativeTime),verticalMovement.Evaluate(relativeTime));
		currentPos=currentPos*curveMultiPlier*multiplier3D;
		

		Vector2 lastPos=new Vector2(horizontalMovement.Evaluate(relativeTime-delta),verticalMovement.Evaluate(relativeTime-delta));
		lastPos=lastPos*curveMultiPlier*multiplier3D;
		return currentPos-lastPos;
	}
}
