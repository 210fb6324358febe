/*
 * While enabled, plays a random one of five idle animations every 2.5 to 6 seconds, setting the
 * Animator index and trigger and passing the same index to showHands; disabling stops the loop.
 */
using System.Collections;
using UnityEngine;

public class IdleAnimator : MonoBehaviour 
{
	public Animator m_animator;
	public HandMaterialEventListener ofssetter;

	void OnEnable()
	{
		StartCoroutine(idleAnimations());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator idleAnimations()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(2.5f, 6));
			
			int index = Random.Range(0,5);
			
			m_animator.SetInteger("idleAnimationIndex", index);
			m_animator.SetTrigger("idleAnimationChanged");
			ofssetter.showHands(index);
		}
    }		
}
