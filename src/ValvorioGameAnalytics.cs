using UnityEngine;
using System.Diagnostics;

/// <summary>
/// Calls to methods marked Conditional are compiled out unless VALVORIO_USE_GA is defined.
/// </summary>
public class ValvorioGameAnalytics
{
    [Conditional("VALVORIO_USE_GA")]
    public static void initialize()
    {
    }
}
