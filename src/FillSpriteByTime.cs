/*
 * Fills a sprite from empty to full over a given number of seconds, counted in unscaled time so it
 * keeps running when the time scale is zero; restart resets the fill and starts the coroutine, and
 * stop freezes it where it is.
 */
using UnityEngine;
using System.Collections;

public class FillSpriteByTime : MonoBehaviour {
	[SerializeField] UISprite filledSprite;
	float fillAmount;

    public void show() {
        NGUITools.SetActive(this.gameObject, true);
    }
    public void hide() {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void restart(float _duration) {
        StopAllCoroutines();
        fillAmount = 0;
        filledSprite.fillAmount = fillAmount;
        StartCoroutine(fillEnumerator(_duration));
    }

    public void stop() {
        StopAllCoroutines();
    }

    /// <summary>
    /// Example: with 2 seconds, after 1 second durationLeft is 1 and the fill is 1 - 1/2 = 0.5; a
    /// zero or negative duration skips the loop and goes straight to full.
    /// </summary>
    IEnumerator fillEnumerator(float _totalDuration) {
        float durationLeft = _totalDuration;
        while (durationLeft > 0) {
            durationLeft -= Time.unscaledDeltaTime;
            fillAmount = 1 - durationLeft/ _totalDuration;
            filledSprite.fillAmount = fillAmount;
            yield return null;
        }
        fillAmount = 1;
        filledSprite.fillAmount = fillAmount;
    }


}
