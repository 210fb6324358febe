using UnityEngine;

public class ButtonBounce : MonoBehaviour {

	public AnimationCurve curve;
	
	void OnEnable()
	{
		// Clears any earlier schedule so re-enabling never stacks two repeating bounces.
		CancelInvoke();
		
		InvokeRepeating("tween",3f,5f);
	}
	
	void OnDisable()
	{
		CancelInvoke();
		transform.localScale = Vector3.one;
	}
	
	void tween()
	{
		// Removes the previous tween so each bounce starts fresh from scale 1.
		TweenScale scaleTween = gameObject.GetComponent<TweenScale>();
		if(scaleTween!=null)
		{
			// At once, so Begin below adds a fresh tween instead of returning this one.
			DestroyImmediate(scaleTween);
		}
		
		scaleTween = UITweener.Begin<TweenScale>(gameObject, 0.6f);
		scaleTween.animationCurve = curve;
		scaleTween.from = Vector3.one;
		scaleTween.to = Vector3.one * 1.2f;
		scaleTween.PlayForward();
	}
}
