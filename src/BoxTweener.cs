/*
 * Moves a box down by a fixed offset and back again; when the box is not the selected one, it also
 * shrinks the box to 40 percent and then regrows it. The resting local position is captured once
 * in Awake, and every tween and reset is measured from it.
 */
using UnityEngine;

public class BoxTweener : MonoBehaviour {
	
	AnimationCurve shakeCurve;
	
	Vector3 origin;
	
	/// <summary>
	/// Added to origin for the lowered pose: 0.8 units down in local space.
	/// </summary>
	Vector3 positionTweenOffset = new Vector3(0f,-0.8f,0f);
	
	void Awake()
	{
		origin = transform.localPosition;
	}
	
	public void tweenIn(bool selected, float duration)
	{
		if(!selected)
		{
			TweenScale scalerTween = UITweener.Begin<TweenScale>(gameObject, duration);
			scalerTween.from = Vector3.one;
			scalerTween.to = Vector3.one*0.4f;
			scalerTween.PlayForward();
		}
		
		TweenPosition pos = UITweener.Begin<TweenPosition>(gameObject, duration);
		pos.from = origin;
		pos.to = origin+positionTweenOffset;
		pos.PlayForward();
	}
	
	public void tweenOut(bool selected, float duration)
	{
		if(!selected)
		{
			TweenScale scalerTween = UITweener.Begin<TweenScale>(gameObject, duration);
			// Starts from the current scale rather than 0.4, so a tweenOut begun mid-shrink
			// carries on from where the box is.
			scalerTween.from = transform.localScale;
			scalerTween.to = Vector3.one;
			scalerTween.PlayForward();
		}
		
		TweenPosition pos = UITweener.Begin<TweenPosition>(gameObject, duration);
		pos.from = origin + positionTweenOffset;
		pos.to = origin;
		pos.PlayForward();
	}
	
	public void reset()
	{
		transform.localScale = Vector3.one;
		transform.localPosition = origin;
	}
}
