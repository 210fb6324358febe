using UnityEngine;

/// <summary>
/// The game music: plays the clips of a Resources folder one after another (in name order), and
/// from the first again after the last. Each clip starts where the one before ends, so a loop built
/// of bars keeps the beat. Fading out only mutes it: it plays on, so a fade back in is still on the
/// beat; stop ends it, and the next fadeIn starts from the first clip.
/// Times are unscaled, as sound plays on through pause and slow motion.
/// </summary>
public class LoopAudio : MonoBehaviour
{
	public bool running { get; private set; }

	private AudioSource source;
	private AudioClip[] clips = new AudioClip[0];
	private int clipIndex;
	private float clipEndTime;

	private float volume = 1f;
	private float fade;
	private float fadeTarget;
	private float fadeSpeed;

	public void setVolume(float _volume)
	{
		volume = _volume;
		applyVolume();
	}

	/// <summary>
	/// Starts the folder's first clip, muted until a fadeIn.
	/// </summary>
	public void loadFolder(string _resourcesFolder)
	{
		stop();
		clips = loadClips(_resourcesFolder);
		if (clips.Length == 0)
		{
			Debug.LogWarning("No music in Resources folder " + _resourcesFolder);
		}
		play();
	}

	protected virtual AudioClip[] loadClips(string _resourcesFolder)
	{
		return Resources.LoadAll<AudioClip>(_resourcesFolder);
	}

	public void fadeIn(float _seconds)
	{
		if (!running)
		{
			play();
		}
		fadeTo(1f, _seconds);
	}

	public void fadeOut(float _seconds)
	{
		fadeTo(0f, _seconds);
	}

	public void stop()
	{
		running = false;
		fade = 0f;
		fadeTarget = 0f;
		if (source != null)
		{
			source.Stop();
		}
	}

	private void play()
	{
		if (clips.Length == 0)
		{
			return;
		}
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			source.loop = false;
		}
		running = true;
		clipIndex = 0;
		startClip(Time.unscaledTime);
	}

	private void startClip(float _startTime)
	{
		AudioClip clip = clips[clipIndex];
		source.clip = clip;
		source.Play();
		// A late frame starts the clip that much in, so the loop keeps its time.
		source.time = Time.unscaledTime - _startTime;
		clipEndTime = _startTime + clip.length;
		applyVolume();
	}

	private void fadeTo(float _target, float _seconds)
	{
		fadeTarget = _target;
		if (_seconds <= 0f)
		{
			fade = _target;
			fadeSpeed = 0f;
		}
		else
		{
			fadeSpeed = 1f / _seconds;
		}
		applyVolume();
	}

	private void applyVolume()
	{
		if (source != null)
		{
			source.volume = volume * fade;
		}
	}

	private void Update()
	{
		if (!running)
		{
			return;
		}

		if (fade != fadeTarget)
		{
			fade = Mathf.MoveTowards(fade, fadeTarget, fadeSpeed * Time.unscaledDeltaTime);
			applyVolume();
		}

		if (Time.unscaledTime >= clipEndTime)
		{
			clipIndex = (clipIndex + 1) % clips.Length;
			startClip(clipEndTime);
		}
	}
}
