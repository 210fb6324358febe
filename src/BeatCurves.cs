using System;
using UnityEngine;

/// <summary>
/// The music's beat clock. It keeps the tempo TempAudioController announces with setBpmEvent, which
/// is sent each time a music loop starts, so a new tempo also starts a new beat at once. beatEvent
/// fires on every beat and backBeatEvent halfway between beats. It counts unscaled time, as the
/// music plays on through slow motion. The clock is a hidden object made at the first subscription.
/// </summary>
public class BeatCurves : MonoBehaviour
{
	private static Action beat;
	private static Action backBeat;
	private static BeatCurves clock;

	public static event Action beatEvent
	{
		add { createClock(); beat += value; }
		remove { beat -= value; }
	}

	public static event Action backBeatEvent
	{
		add { createClock(); backBeat += value; }
		remove { backBeat -= value; }
	}

	private float beatDuration;
	private float sinceBeat;
	private bool backBeatDone;

	private static void createClock()
	{
		if (clock != null)
		{
			return;
		}
		GameObject clockObject = new GameObject("BeatCurves");
		clockObject.hideFlags = HideFlags.HideInHierarchy;
		DontDestroyOnLoad(clockObject);
		clock = clockObject.AddComponent<BeatCurves>();
	}

	private void Awake()
	{
		// Until the next announcement: the game tempo once a track was loaded, else the menu's.
		float bpm = (TempAudioController.gameLoopBpm > 1f) ? TempAudioController.gameLoopBpm : TempAudioController.menuBpm;
		setBpm(bpm);
		TempAudioController.setBpmEvent += setBpm;
	}

	private void OnDestroy()
	{
		TempAudioController.setBpmEvent -= setBpm;
		if (clock == this)
		{
			clock = null;
		}
	}

	private void setBpm(float _bpm)
	{
		if (_bpm <= 0f)
		{
			return;
		}
		beatDuration = 60f / _bpm;
		// Due now: the next frame starts the beat.
		sinceBeat = beatDuration;
		backBeatDone = true;
	}

	private void Update()
	{
		sinceBeat += Time.unscaledDeltaTime;

		if (sinceBeat >= beatDuration)
		{
			// One beat a frame at most; a long frame does not replay the beats it skipped.
			sinceBeat %= beatDuration;
			backBeatDone = false;
			if (beat != null)
			{
				beat();
			}
		}

		if (!backBeatDone && sinceBeat >= beatDuration * 0.5f)
		{
			backBeatDone = true;
			if (backBeat != null)
			{
				backBeat();
			}
		}
	}
}
