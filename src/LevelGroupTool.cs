/*
 * Returns the LevelGroup declared after a given one, wrapping from the last back to the first. It
 * uses a value array built once, on first use.
 */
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

    public static LevelGroup getNextLevelGroup(LevelGroup _currentValue)
    {
        if (values == null)
        {
            cacheValues();
        }
        int count = values.Length;
        int lastIndex = count - 1;
        LevelGroup group;
        for (int j = lastIndex; j > -1; j--)
        {
            group = values[j];
            if (_currentValue == group)
            {
                // With values A, B, C, passing B gives C and passing C gives A. A value not in the
                // array also gives values[0].
                if (j < lastIndex)
                {
                    return values[j + 1];
                }
                return values[0];
            }
        }
        return values[0];
    }
}
