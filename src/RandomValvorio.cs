/*
 * Static random source built on one shared System.Random, so setting the same seed replays the
 * same sequence for every caller. The Range calls create an unseeded generator on demand if none
 * was seeded, and the DebugRangeSetting overloads can pin a result to either end of its range.
 */
using UnityEngine;

public class RandomValvorio : MonoBehaviour
{
	private static System.Random random;

	private static int m_seed;
	public static int seed {
		get {
			return m_seed;
		}
		set {
			m_seed = value;
			// Replacing the generator restarts the sequence, so assigning a seed mid-game discards
			// the old stream.
			random = new System.Random( m_seed );
		}
	}

	public static void Initialize( int _seed ) {
		seed = _seed;
	}

	public enum DebugRangeSetting {
		Random,
		ForcedMaximum,
		ForcedMinimum
	}

	public static int Range( int _minInclusive, int _maxExclusive, DebugRangeSetting _debugSetting ) {

		if ( _debugSetting == DebugRangeSetting.ForcedMaximum ) {
			// This is the largest value the exclusive-max random path could return, e.g. 9 for
			// Range(0, 10).
			return _maxExclusive - 1;
		}
		else if ( _debugSetting == DebugRangeSetting.ForcedMinimum ) {
			return _minInclusive;
		}
		else {
			return Range( _minInclusive, _maxExclusive );
		}
	}

	public static float Range( float _minInclusive, float _maxInclusive, DebugRangeSetting _debugSetting ) {

		if ( _debugSetting == DebugRangeSetting.ForcedMaximum ) {
			return _maxInclusive;
		}
		else if ( _debugSetting == DebugRangeSetting.ForcedMinimum ) {
			return _minInclusive;
		}
		else {
			return Range( _minInclusive, _maxInclusive );
		}
	}

	public static int Range( int _minInclusive, int _maxExclusive ) {

		verifyInstance();

		// Min and Max order the bounds, so Range(5, 2) becomes Next(2, 5) and yields 2, 3 or 4;
		// equal bounds return that value.
		return random.Next( Mathf.Min( _minInclusive, _maxExclusive ), Mathf.Max( _minInclusive, _maxExclusive ) );
	}

	public static float Range( float _minInclusive, float _maxInclusive ) {

		verifyInstance();

		double minInclusive = Mathf.Min(_minInclusive, _maxInclusive);
		double maxInclusive = Mathf.Max(_minInclusive, _maxInclusive);

		return ( float ) ( random.NextDouble() * ( maxInclusive - minInclusive) + minInclusive);
	}

	public static bool boolean( bool _useUnityRandom ) {

		if ( _useUnityRandom ) {
			return UnityEngine.Random.Range(0, 2) > 0;
		}
		else {
			return Range( 0, 2 ) > 0;
		}
	}

	private static void verifyInstance() {

		if ( random == null ) {
			random = new System.Random();
			Debug.LogWarning( "random is now initialized without seed" );
		}
	}
}
