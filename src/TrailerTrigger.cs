using System;
using UnityEngine;

/// <summary>
/// A trigger on a trailer track: when the runner passes, it tells the runner and the trailer song
/// to slow down or to get back to speed.
/// </summary>
public class TrailerTrigger : MonoBehaviour
{
	public enum Effect { SlowDown, RestoreSpeed }

	public static event Action<Effect> effectTriggeredEvent;

	public Effect effect;

	private void OnTriggerEnter(Collider _other)
	{
		if (_other.GetComponentInParent<RunnerPlayer>() == null)
		{
			return;
		}
		if (effectTriggeredEvent != null)
		{
			effectTriggeredEvent(effect);
		}
	}
}
