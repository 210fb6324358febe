/*
 * Sets up the game for a trailer recording. It mutes game music, forces the moonwalk animation and
 * plays its own track from a chosen offset when the game starts. The track fades out when the
 * track completes, and a scratch sound plays three times on each slow-down trigger. OnDestroy
 * reverses the subscriptions and the animation and music changes.
 */
using UnityEngine;
using System.Collections;

public class TrailerSong : MonoBehaviour
{
    public AudioSource source;
    public AudioSource clipSource;
    public float startTime;
    private bool musicWasEnabled;

    void Start()
    {
        // Set before the initialized check so the moonwalk is forced even on an early return, and
        // OnDestroy always clears it.
        BoltsieAnimator.forceMoonWalk = true;

        if (!Game.initialized)
        {
            // On this path nothing is subscribed and musicWasEnabled stays false, so OnDestroy's
            // removals are harmless and music is not turned back on.
            return;
        }
        transform.position = Vector3.zero;
        Game.gameStarted += onGameStarted;
        // Game music is muted while the trailer plays; OnDestroy turns it back on if it was on.
        musicWasEnabled = TempAudioController.musicEnabled;
        TempAudioController.disableMusic();
        Game.trackComplete += onTrackComplete;
        TrailerTrigger.effectTriggeredEvent += onSlowdownTrigger;
    }

    void onTrackComplete(float _t)
    {
        StartCoroutine(fadeAudioSourceOut(source, 0.5f));
    }

    void onSlowdownTrigger(TrailerTrigger.Effect _effect)
    {
        if(_effect == TrailerTrigger.Effect.SlowDown)
            StartCoroutine(playScratch());
    }

    IEnumerator playScratch()
    {
        int playTimes = 3;
        while (playTimes > 0)
        {
            // Rewinds on each pass so every repeat starts at the beginning of the clip.
            clipSource.time = 0f;
            clipSource.Play();
            // Each wait is counted in unscaled time, so the three plays stay 0.61 s apart even
            // while the slow-down effect changes the time scale.
            float delayBetweenRemaining = 0.61f;
            while (delayBetweenRemaining > 0)
            {
                delayBetweenRemaining -= Time.unscaledDeltaTime;
                yield return null;
            }

            --playTimes;
        }
    }

    void onGameStarted()
    {
        // Volume is reset to 1 because an earlier fade may have left it at 0.
        source.time = startTime;
        source.volume = 1f;
        source.Play();
    }

    IEnumerator fadeAudioSourceOut(AudioSource _source, float _fadeOutTime)
    {
        if (_source.isPlaying)
        {
            // Step is the rate per second, e.g. 0.5 s fade gives 2; time runs from 0 to 1, taking
            // the volume linearly to 0.
            float step = 1f / _fadeOutTime;
            float time = 0f;
            float from = _source.volume;
            // If the starting volume is 0, the loop is skipped and the source is stopped at once.
            while (_source.volume > 0f)
            {
                _source.volume = from * (1f - time);
                time += Time.deltaTime * step;
                yield return null;
            }
            _source.Stop();
        }

        yield return null;
    }

    void OnDestroy()
    {
        Game.gameStarted -= onGameStarted;
        BoltsieAnimator.forceMoonWalk = false;
        if (musicWasEnabled) TempAudioController.enableMusic();
        Game.trackComplete -= onTrackComplete;
        TrailerTrigger.effectTriggeredEvent -= onSlowdownTrigger;
    }
}
