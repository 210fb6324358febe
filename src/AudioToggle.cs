/*
 * Turns sound effects, music or both on and off from one button, and shows one of two sprite roots
 * to match. Awake picks an enable/disable pair of actions from toggleStyle, reads the current
 * audio flags into state, and draws the matching sprite. Each press then runs the action opposite
 * to state, redraws the sprite, and flips state.
 */
using UnityEngine;

public class AudioToggle : MonoBehaviour
{
    public enum AudioToggleStyle
    {
        AllAudio,
        SfxOnly,
        MusicOnly
    }

    [SerializeField]
    private AudioToggleStyle toggleStyle;
    [SerializeField]
    private GameObject spriteRootEnabled;
    [SerializeField]
    private GameObject spriteRootDisabled;

    /// <summary>
    /// True while the toggle shows audio as on. It is set from the TempAudioController flags in
    /// Awake and flipped on each press.
    /// </summary>
    private bool state;

    private System.Action enableDelegate;
    private System.Action disableDelegate;





    private void Awake()
    {
        switch (this.toggleStyle)
        {
            case AudioToggleStyle.AllAudio:
                this.enableDelegate = this.enableAllAudio;
                this.disableDelegate = this.disableAllAudio;
                break;
            case AudioToggleStyle.SfxOnly:
                this.enableDelegate = TempAudioController.enableSfx;
                this.disableDelegate = TempAudioController.disableSfx;
                break;
            case AudioToggleStyle.MusicOnly:
                this.enableDelegate = TempAudioController.enableMusic;
                this.disableDelegate = TempAudioController.disableMusic;
                break;
        }

        // State has to be read before setVisualState runs, so the first sprite shown matches the
        // real audio flags.
        this.setInitialState();
        this.setVisualState(this.state);
    }

    private void enableAllAudio()
    {
        TempAudioController.enableSfx();
        TempAudioController.enableMusic();
    }

    private void disableAllAudio()
    {
        TempAudioController.disableSfx();
        TempAudioController.disableMusic();
    }

    private void setInitialState()
    {
        var toggleIsOff = false;
        switch (this.toggleStyle)
        {
            case AudioToggleStyle.AllAudio:
                // AllAudio reads only the music flag. With sfx on and music off, the toggle starts
                // as off, and the first press enables both.
                toggleIsOff = !TempAudioController.musicEnabled;
                break;
            case AudioToggleStyle.SfxOnly:
                toggleIsOff = !TempAudioController.sfxEnabled;
                break;
            case AudioToggleStyle.MusicOnly:
                toggleIsOff = !TempAudioController.musicEnabled;
                break;
        }

        this.state = !toggleIsOff;
    }

    public void UI_press()
    {
        this.toggle();
    }

    /// <summary>
    /// Example: with state true, disableDelegate runs, the disabled sprite shows, and state becomes
    /// false. The next press runs enableDelegate.
    /// </summary>
    private void toggle()
    {
        if (this.state)
        {
            this.disableDelegate();
            this.setVisualState(false);
        }
        else
        {
            this.enableDelegate();
            this.setVisualState(true);
        }
        this.state = !this.state;
    }

    /// <summary>
    /// Activates one root and deactivates the other, so only one of the two is visible.
    /// </summary>
    private void setVisualState(bool _state)
    {
        if (_state)
        {
            NGUITools.SetActive(this.spriteRootEnabled, true);
            NGUITools.SetActive(this.spriteRootDisabled, false);
        }
        else
        {
            NGUITools.SetActive(this.spriteRootDisabled, true);
            NGUITools.SetActive(this.spriteRootEnabled, false);
        }
    }
}
