using UnityEngine;

/// <summary>
/// The menu music: one clip, the first of a Resources folder in name order, looped. Fading out only
/// mutes it; stop ends it, and the next fadeIn starts it from the beginning.
/// Times are unscaled, as sound plays on through pause and slow motion.
/// </summary>
public class LoopSingleAudio : MonoBehaviour
{
	private AudioSource source;
	private AudioClip clip;
	private bool playing;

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
	/// Starts the folder's clip, muted until a fadeIn.
	/// </summary>
	public void loadFolder(string _resourcesFolder)
	{
		stop();
		AudioClip[] clips = Resources.LoadAll<AudioClip>(_resourcesFolder);
		if (clips.Length == 0)
		{
			Debug.LogWarning("No music in Resources folder " + _resourcesFolder);
			clip = null;
			return;
		}
		clip = clips[0];
		play();
	}

	public void fadeIn(float _seconds)
	{
		if (!playing)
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
		playing = false;
		fade = 0f;
		fadeTarget = 0f;
		if (source != null)
		{
			source.Stop();
		}
	}

	private void play()
	{
		if (clip == null)
		{
			return;
		}
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			source.loop = true;
		}
		playing = true;
		source.clip = clip;
		source.Play();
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
		if (playing && fade != fadeTarget)
		{
			fade = Mathf.MoveTowards(fade, fadeTarget, fadeSpeed * Time.unscaledDeltaTime);
			applyVolume();
		}
	}
}
