/*
 * Calls TimeFreeze.slowTime once at Start, so a TimeFreeze must already be awake.
 */
using UnityEngine;

public class SlowTimeOnStart : MonoBehaviour
{
    void Start()
    {
        TimeFreeze.slowTime();
    }

}
