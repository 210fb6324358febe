using UnityEngine;

/// <summary>
/// Component for simple animation of some process according to AnimationCurve curve
/// </summary>
public class CurveAnimator : MonoBehaviour 
{
	public AnimationCurve curve;
	
	/// <summary>
	/// Action, that should be invoked on every frame of animation
	/// </summary>
	public System.Action<float> doOnEveryFrameAction;
	
	/// <summary>
	/// Updates run from enable, so time is only meaningful after animate resets it.
	/// </summary>
	float time = 0.0f;
	float maxTime;
	
	
	/// <summary>
	/// Reuses an existing CurveAnimator on the target, replacing its curve and callback.
	/// </summary>
	public static CurveAnimator create(GameObject target, AnimationCurve _curve, System.Action<float> _doOnEveryFrame, bool _autoStart = false)
	{	
		CurveAnimator animator = target.GetComponent<CurveAnimator>();
		if(animator == null)
		{
			animator = target.AddComponent<CurveAnimator>();
			// Waits for animate; a new component would otherwise run at once.
			animator.enabled = false;
		}
		animator.curve = _curve;
		animator.doOnEveryFrameAction = _doOnEveryFrame;
		
		if(_autoStart)
		{
			animator.animate();
		}
		return animator;
	}
	
	
	public void animate()
	{
		time = 0;
		enabled = true;
		
		// Clamped or once curves end at their last key; looping curves run until disabled.
		if(curve.postWrapMode == WrapMode.Once || 
		   curve.postWrapMode == WrapMode.ClampForever ||
		   curve.postWrapMode == WrapMode.Clamp)
		{
			Keyframe lastFrame = curve.keys[curve.length - 1];
			maxTime = lastFrame.time;
		}
		else
		{
			maxTime = float.PositiveInfinity;
		}
	}
	
	
	public event System.Action animationComplete;
	
	
	void Update()
	{
		if(curve != null && doOnEveryFrameAction != null)
		{
			time += Time.deltaTime;
			doOnEveryFrameAction(curve.Evaluate(time));
			
			// check if animation is finished
			if(time > maxTime)
			{
				if(animationComplete != null)
				{
					animationComplete();
				}
				enabled = false;
			}
		}
	}
}
