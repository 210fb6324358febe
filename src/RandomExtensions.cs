/*
 * Coin flip: Random.Range(0, 2) yields 0 or 1, so this is true about half the time.
 */
using UnityEngine;

public static class RandomExtensions {
    public static bool random() {
        return Random.Range(0, 2) == 0;
    }
}
