/*
 * Swings a lid open to 120 degrees about local X and back to closed, each with its own curve,
 * playing the open sound at once and the close sound later.
 */
using UnityEngine;

public class LidController : MonoBehaviour {

	public AnimationCurve openCurve;
	public AnimationCurve closeCurve;
	
	public void openLid(float duration)
	{
		TweenRotation rotTween = UITweener.Begin<TweenRotation>(gameObject, duration);
		rotTween.from = Vector3.zero;
		rotTween.to = new Vector3 (120f,0,0);
		rotTween.animationCurve = openCurve;
		rotTween.PlayForward();
		
		TempAudioController.playEffect(TempAudioController.effectAudio.boxOpen);
	}
	
	public void closeLid(float duration)
	{
		TweenRotation rotTween = UITweener.Begin<TweenRotation>(gameObject, duration);
		rotTween.from = new Vector3 (120f,0,0);
		rotTween.to = Vector3.zero;
		rotTween.animationCurve = closeCurve;
		rotTween.PlayForward();
		
		// Called by method name 70 percent into the close, e.g. 0.7 s into a 1 s close; reset
		// cancels it if the lid is snapped shut first.
		Invoke("playCloseBox", duration * 0.7f);
	
	}
	
	void playCloseBox()
	{
		TempAudioController.playEffect(TempAudioController.effectAudio.boxClose);
	}
	
	public void reset()
	{
		CancelInvoke();
		transform.localEulerAngles = Vector3.zero;
	}
}
