using System;

public static class LevelGroupTool
{
    private static LevelGroup[] values;

    private static void cacheValues()
    {
        Array array = Enum.GetValues(typeof(LevelGroup));
        values = new LevelGroup[array.Length];
        array.CopyTo(values, 0);
    }

    /// <summary>
    /// Returns the enum value after the given one, wrapping the last back to the first; an unknown
    /// value also yields the first.
    /// </summary>
    public static LevelGroup getNextLevelGroup(LevelGroup _currentValue)
    {
        if (values == null)
        {
            cacheValues();
        }
        int lgl = values.Length;
        int lglr = lgl - 1;
        LevelGroup lg;
        for (int j = lglr; j > -1; j--)
        {
            lg = values[j];
            if (_currentValue == lg)
            {
                if (j < lglr)
                {
                    return values[j + 1];
                }
                return values[0];
            }
        }
        return values[0];
    }
}
