/*
 * Gives a UI object click feedback: a 0.2 second bounce from 1.07 scale back to 1, plus the button
 * click sound. UI_OnClick applies it to its own object.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour
{
    public static void showEffect(GameObject _object)
    {
        var tween = TweenScale.Begin<TweenScale>(_object, 0.2f);
        tween.method = UITweener.Method.BounceOut;
        tween.from = Vector3.one * 1.07f;
        tween.to = Vector3.one;
        tween.PlayForward();

        TempAudioController.playEffect(TempAudioController.effectAudio.buttonclick);
    }

    public void UI_OnClick()
    {
        ButtonEffect.showEffect(this.gameObject);
    }
}
