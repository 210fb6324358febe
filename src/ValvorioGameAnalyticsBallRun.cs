using UnityEngine;
using System.Diagnostics;

/// <summary>
/// Calls are compiled out unless VALVORIO_USE_GA is defined, so the empty body never runs in other
/// builds.
/// </summary>
public class ValvorioGameAnalyticsBallRun : MonoBehaviour
{
    [Conditional("VALVORIO_USE_GA")]
    public static void trackTriesToCompleteLevel()
    {
    }
}
