/*
 * Triggers a collide death whenever any collider enters this trigger, unless god mode is on.
 */
using UnityEngine;

public class Spike : MonoBehaviour 
{
	private void OnTriggerEnter()
	{
		if(!RunnerPlayer.godMode)
		{
			DeathCondition.triggerDeathCondition(DeathCondition.DeathStyle.collide);
		}
	}
}
