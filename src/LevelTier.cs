/*
 * Serializable holder for one array of level name strings.
 */
using System;

[Serializable]
public class LevelTier 
{
    public string[] levels;
}
