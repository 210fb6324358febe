using System;
using UnityEngine;

/// <summary>
/// A track part that changes the runner's speed. The runner listens to the static events; a part
/// raises its own change when the runner enters its trigger, or when an OnTriggerAnimate that owns
/// it (and disables it) calls onAnimate. The sender argument of the dispatchers is not passed on:
/// the runner only needs the values.
/// </summary>
public class Part : MonoBehaviour
{
	public enum SpeedChange { none, set, add, multiply }

	public static event Action<float> speedSetEvent;
	public static event Action<float> speedModifierEvent;
	public static event Action<float, bool> speedMultiplicationEvent;
	public static event Action<Collider, float> triggeCollisionEvent;

	public SpeedChange speedChange = SpeedChange.none;
	public float amount;

	public static void dispatchSpeedSetEvent(float _speed, object _sender)
	{
		if (speedSetEvent != null)
		{
			speedSetEvent(_speed);
		}
	}

	public static void dispathTriggerColliderEventEvent(Collider _collider, float _stiffness, object _sender)
	{
		if (triggeCollisionEvent != null)
		{
			triggeCollisionEvent(_collider, _stiffness);
		}
	}

	public void onAnimate()
	{
		applySpeedChange();
	}

	/// <summary>
	/// A disabled part leaves its trigger to its owner, which calls onAnimate.
	/// </summary>
	private void OnTriggerEnter(Collider _other)
	{
		if (enabled && _other.GetComponentInParent<RunnerPlayer>() != null)
		{
			applySpeedChange();
		}
	}

	private void applySpeedChange()
	{
		switch (speedChange)
		{
			case SpeedChange.set:
				dispatchSpeedSetEvent(amount, this);
				break;
			case SpeedChange.add:
				if (speedModifierEvent != null)
				{
					speedModifierEvent(amount);
				}
				break;
			case SpeedChange.multiply:
				if (speedMultiplicationEvent != null)
				{
					speedMultiplicationEvent(amount, false);
				}
				break;
		}
	}
}
