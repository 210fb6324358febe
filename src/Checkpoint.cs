using System;
using UnityEngine;

/// <summary>
/// Trigger placed in a level. When the runner passes it, the spawn marker moves here and the
/// coins collected so far are kept for a restore from this point.
/// </summary>
public class Checkpoint : MonoBehaviour
{
	/// <summary>
	/// The runner's layer, as the other level triggers check it.
	/// </summary>
	private const int PLAYER_LAYER = 28;

	public static event Action triggerCheckPointEvent;

	private bool triggered;

	private void OnTriggerEnter(Collider _other)
	{
		// Counts once per load; a reload brings a fresh copy of the level.
		if (triggered || _other.gameObject.layer != PLAYER_LAYER)
		{
			return;
		}
		triggered = true;

		SpawnPosition.setSpawnPosition(transform.position);
		TempAudioController.playEffect(TempAudioController.effectAudio.checkPoint);

		if (triggerCheckPointEvent != null)
		{
			triggerCheckPointEvent();
		}
	}
}
