/*
 * Maps a bool to 1 or 0; reading back, only positive ints count as true.
 */
using UnityEngine;

public static class SerializationHelper
{
    public static int boolAsInt( bool _value ) {
        return _value ? 1 : 0;
    }
    public static bool intAsBool( int _value ) {
        return _value > 0 ? true : false;
    }
}
