/*
 * Animates a filled sprite as a spinner. It fills from 0 to 1, then empties back to 0, flipping
 * the sprite's invert flag at each end so the fill direction reverses.
 */
using UnityEngine;

public class WaitSpinnerUI : MonoBehaviour
{
    [SerializeField]
    private UISprite filledSprite;

    private FillPhase fillPhase;

    /// <summary>
    /// Fill units per second. At 1.0, each fill or empty takes one second, so a full cycle takes
    /// two.
    /// </summary>
    private float speed = 1.0f;



    private enum FillPhase
    {
        Filling,
        Emptying
    }

    private void Awake()
    {
        filledSprite.fillAmount = 0.0f;
        fillPhase = FillPhase.Filling;
        filledSprite.invert = true;
    }

    private void Update()
    {
        if (fillPhase == FillPhase.Filling)
        {
            filledSprite.fillAmount = Mathf.MoveTowards(filledSprite.fillAmount, 1.0f, Time.deltaTime * speed);
            // MoveTowards never overshoots 1, so this check fires exactly at the end. The
            // assignment pins the value before the phase and direction switch.
            if (filledSprite.fillAmount >= 1.0f)
            {
                filledSprite.fillAmount = 1.0f;
                fillPhase = FillPhase.Emptying;
                filledSprite.invert = false;
            }
        }
        else
        {
            filledSprite.fillAmount = Mathf.MoveTowards(filledSprite.fillAmount, 0.0f, Time.deltaTime * speed);
            if (filledSprite.fillAmount <= 0.0f)
            {
                filledSprite.fillAmount = 0.0f;
                fillPhase = FillPhase.Filling;
                filledSprite.invert = true;
            }
        }
    }
}
