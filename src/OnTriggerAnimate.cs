/*
 * Pushes its object back along a curve when something on layer 28 enters its trigger, at most once
 * per curve length, and tells the linked Part.
 */
using UnityEngine;

public class OnTriggerAnimate : MonoBehaviour {

	
	public AnimationCurve curve;
	public Part part;
	
	Vector3 original;
	
	float lastTime;
	
	float coolDown;
	
	float positionMultiplier = -0.6f;
	
	void Awake()
	{
		// The curve's last key time is the cooldown, so the curve needs at least one key.
		coolDown = curve.keys[curve.length-1].time;
		original = transform.localPosition;
		part.enabled = false;
	}
	
	void OnTriggerEnter(Collider _c)
	{
		if(_c.gameObject.layer != 28)
		return;
		
		if(Time.time > lastTime + coolDown)
		{	
			lastTime = Time.time;
			CurveAnimator.create(gameObject,curve,animatorAction,true);
			part.onAnimate();
		}
	}
	
	void animatorAction(float _value)
	{
		// A curve value of 1 moves the object 0.6 units against its forward direction.
		transform.localPosition = original + transform.forward * positionMultiplier * _value;
	}
}
