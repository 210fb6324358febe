/*
 * Controls Time.timeScale and keeps Time.fixedDeltaTime scaled with it, so physics keeps 100 steps
 * per real second at any speed. slowTime drops the scale to 0.3, and a coroutine on the static
 * Instance restores normal speed, so a TimeFreeze must have woken first. The started and ended
 * events report entering and leaving these states.
 */
using UnityEngine;
using System.Collections;
using System;

public class TimeFreeze : MonoBehaviour
{
    public static event Action started;
    public static event Action ended;

    private static TimeFreeze Instance;

    private static float defaultFixedDelta;

    private static float fixedFrameRate = 100;


    void Awake()
    {
        Instance = this;

        Time.fixedDeltaTime = 1f / fixedFrameRate;
        defaultFixedDelta = Time.fixedDeltaTime;
    }

    private static bool isTimeSlowed()
    {
        return Time.timeScale < 1;
    }

    public static void slowTime()
    {
        Time.timeScale = 0.3f;
        // With the 0.01 s default, a 0.3 scale gives a 0.003 s fixed step.
        Time.fixedDeltaTime = defaultFixedDelta * Time.timeScale;

        if (started != null)
        {
            started();
        }

        // An earlier restore timer (the only coroutine here) is stopped, so each call slows for
        // the full 0.5 s.
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.restoreNormalTimeCoroutine());
    }

    public static void setNormalTime()
    {
        if (ended != null)
        {
            ended();
        }

        Time.timeScale = 1;
        Time.fixedDeltaTime = defaultFixedDelta * Time.timeScale;
    }

    public static void stopTime()
    {
        if (ended != null)
        {
            ended();
        }

        // Leaves timeScale just above zero, so fixedDeltaTime becomes 0.01 × 1e-06 = 1e-08 s
        // rather than 0.
        Time.timeScale = 1e-06f;
        Time.fixedDeltaTime = defaultFixedDelta * Time.timeScale;
    }

    private IEnumerator restoreNormalTimeCoroutine()
    {
        // WaitForSeconds counts scaled time, so at 0.3 the half second lasts about 1.67 real
        // seconds.
        yield return new WaitForSeconds(0.5f);

        setNormalTime();
    }

    void Update()
    {
        // The T key toggles slow motion directly, without raising started or ended or starting the
        // restore timer.
        if (Input.GetKeyUp(KeyCode.T))
        {
            if (isTimeSlowed())
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 0.3f;
            }
            Time.fixedDeltaTime = defaultFixedDelta * Time.timeScale;
        }
    }

    private void OnDestroy()
    {
        setNormalTime();
    }
}
