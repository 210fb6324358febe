/*
 * Pairs an asset name with a display name and sorts by assetName alone, placing any instance after
 * null.
 */
using System;

[Serializable]
public class LevelName : IComparable<LevelName> 
{
    public string assetName;
    public string displayName;
    #region IComparable[LevelName] Members

    public int CompareTo(LevelName _other)
    {
        if (_other == null)
        {
            return 1;
        }
        else
        {
            return String.Compare(assetName, _other.assetName);
        }
    }

    #endregion
}
