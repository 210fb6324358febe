using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A coin on the track (trigger collider on layer 20). The runner takes it by touching it, or
/// RunnerPlayer takes it with manualTrigger when it overlaps the spawn. A taken coin hides its
/// renderers and colliders and raises pickupEvent once.
/// Coins taken before the last checkpoint stay taken after a death when the run restarts from a
/// boost checkpoint, the others come back, as LevelPlayData counts them. A clean restart, a
/// finished track or leaving the level brings every coin back. Taken coins are remembered by
/// position, so this also holds when the track is rebuilt after a death.
/// </summary>
public class Coin : MonoBehaviour
{
	public static event System.Action pickupEvent;

	// Positions of the coins taken since the last clean start, in the order they were taken.
	private static List<Vector3> takenPositions = new List<Vector3>();
	// How many of takenPositions were taken before the last checkpoint.
	private static int keptCount;
	private static bool hooked;

	private const float samePositionDistance = 0.1f;

	private bool taken;

	private void Awake()
	{
		hookStaticEvents();

		Game.trackRestartEvent += onTrackRestart;
		Game.cleanRestartEvent += showAgain;
	}

	private void Start()
	{
		// A coin of a rebuilt track that was already taken before the checkpoint stays hidden.
		if (isTakenPosition(transform.position))
		{
			hide();
		}
	}

	private void OnDestroy()
	{
		Game.trackRestartEvent -= onTrackRestart;
		Game.cleanRestartEvent -= showAgain;
	}

	private void OnTriggerEnter(Collider _other)
	{
		if (_other.GetComponentInParent<RunnerPlayer>() != null)
		{
			pickUp();
		}
	}

	public void manualTrigger()
	{
		pickUp();
	}

	private void pickUp()
	{
		if (taken)
		{
			return;
		}
		takenPositions.Add(transform.position);
		hide();

		TempAudioController.playEffect(TempAudioController.effectAudio.coin);

		if (pickupEvent != null)
		{
			pickupEvent();
		}
	}

	private void hide()
	{
		taken = true;
		setVisible(false);
	}

	private void showAgain()
	{
		taken = false;
		setVisible(true);
	}

	private void setVisible(bool _visible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = _visible;
		}
		foreach (Collider c in GetComponentsInChildren<Collider>(true))
		{
			c.enabled = _visible;
		}
	}

	/// <summary>
	/// The static handlers run before any coin's own, since the first coin adds them before its
	/// instance handlers.
	/// </summary>
	private static void hookStaticEvents()
	{
		if (hooked)
		{
			return;
		}
		hooked = true;

		Checkpoint.triggerCheckPointEvent += onCheckpoint;
		DeathCondition.deathConditionTriggered += onDeath;
		Game.trackRestartEvent += onRestartAfterDeath;
		Game.cleanRestartEvent += forgetTaken;
		Game.trackComplete += onTrackComplete;
		Game.levelWillExitEvent += forgetTaken;
	}

	private static void onCheckpoint()
	{
		keptCount = takenPositions.Count;
	}

	private static void onDeath(DeathCondition.DeathStyle _style)
	{
		rollBackToCheckpoint();
	}

	/// <summary>
	/// Only a restart from a boost checkpoint keeps the coins taken before it; otherwise the run
	/// starts over with none, as LevelPlayData.onGameStart does.
	/// </summary>
	private static void onRestartAfterDeath()
	{
		if (BoostCheckPoint.isActive)
		{
			rollBackToCheckpoint();
		}
		else
		{
			forgetTaken();
		}
	}

	private static void rollBackToCheckpoint()
	{
		if (takenPositions.Count > keptCount)
		{
			takenPositions.RemoveRange(keptCount, takenPositions.Count - keptCount);
		}
	}

	private static void onTrackComplete(float _time)
	{
		forgetTaken();
	}

	private static void forgetTaken()
	{
		takenPositions.Clear();
		keptCount = 0;
	}

	private static bool isTakenPosition(Vector3 _position)
	{
		foreach (Vector3 p in takenPositions)
		{
			if ((p - _position).sqrMagnitude < samePositionDistance * samePositionDistance)
			{
				return true;
			}
		}
		return false;
	}

	private void onTrackRestart()
	{
		if (isTakenPosition(transform.position))
		{
			hide();
		}
		else
		{
			showAgain();
		}
	}
}
