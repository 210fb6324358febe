using UnityEngine;

/// <summary>
/// The menu music: one clip, the first of a Resources folder in name order, looped; otherwise it
/// fades, mutes and stops as the game music does.
/// </summary>
public class LoopSingleAudio : LoopAudio
{
	protected override AudioClip[] loadClips(string _resourcesFolder)
	{
		AudioClip[] clips = base.loadClips(_resourcesFolder);
		return clips.Length > 1 ? new AudioClip[] { clips[0] } : clips;
	}
}
