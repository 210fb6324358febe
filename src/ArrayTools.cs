/*
 * Static helpers that shuffle arrays and lists in place with Fisher–Yates, pick a random element
 * and test membership, all drawing from UnityEngine.Random. The keyed overloads set Random.seed to
 * the given key, run the plain shuffle, then write the earlier seed value back, so one key gives
 * one order for the same input.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ArrayTools{
	
	/*
	Shuffles the array with a temporary random key. This is handy for random creation, passing the random key afterwards would create a identical random value
	*/
	public static T[] shuffle<T>(T[] _array,int _tempRandomSeed){
		// The array is shuffled in place, and the same instance is returned.
		int originaRandomSeed=Random.seed;
		Random.seed=_tempRandomSeed;
		T[] output= shuffle<T>(_array);
		Random.seed=originaRandomSeed;
		return output;
	}

	public static List<T> shuffle<T>(List<T> _array){
		// Walks down from the end. Each pass picks j in [0,i), since the int Range maximum is
		// exclusive, and swaps it into slot i-1. For example, Count 3 first picks among 0..2, then
		// among 0..1, and 0 or 1 items are left untouched.
		for(int i=_array.Count;i>1;i--){
			int j = Random.Range(0, i);
			var tmp = _array[j];
			_array[j] = _array[i - 1];
			_array[i - 1] = tmp;
		}
		return _array;
	}

	public static List<T> shuffle<T>(this List<T> _array,int _tempRandomSeed){
		int originaRandomSeed=Random.seed;
		Random.seed=_tempRandomSeed;
		List<T> output= shuffle<T>(_array);
		Random.seed=originaRandomSeed;
		return output;
	}

	public static T[] shuffle<T>(T[] _array){
		for(int i=_array.Length;i>1;i--){
			int j = Random.Range(0, i);
			var tmp = _array[j];
			_array[j] = _array[i - 1];
			_array[i - 1] = tmp;
		}
		return _array;
	}

	public static T getRandomFromArray<T>(T[] _array){
		// A null or empty input returns default(T), which a caller can't tell apart from a stored
		// default value.
		if(_array==null||_array.Length<1)return default(T);

		return _array[Random.Range(0,_array.Length)];
	}

	public static T getRandomFromList<T>(List<T> _list){
		if(_list==null||_list.Count<1)return default(T);
		
		return _list[Random.Range(0,_list.Count)];
	}

	public static bool arrayContains<T>(T[] _array,T _lookupValue){
		if(_array==null||_array.Length<1)return false;
		for (int i = _array.Length-1; i > -1; i--) {
			// Scans from the last index to the first and stops at the first match found with the
			// lookup value's Equals.
			if(_lookupValue.Equals(_array[i])){
				return true;
			}
		}
		return false;
	}
}
