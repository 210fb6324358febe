/*
 * Moving average over the last avgFrameCount vectors in a ring buffer; setFrameCount must be
 * called first, since only it allocates frames.
 */
using UnityEngine;

public class VectorAverage : MonoBehaviour {

	int index;
	Vector3[] frames;

    private Vector3 currentAverage;
    private int avgFrameCount = 5;

    public void setFrameCount( int count ) {
        avgFrameCount = count;
        frames = new Vector3[ avgFrameCount ];
    }

	public void insert( Vector3 _next ) {
        currentAverage = getNextAverage( _next );
	}

    public Vector3 getCurrentAverage() {
        return currentAverage;
    }

    public Vector3 getNextAverage( Vector3 next ) {
        index++;
        frames[ index % avgFrameCount ] = next;

        Vector3 avg = Vector3.zero;

        for ( int i = 0; i < avgFrameCount; i++ ) {
            avg += frames[ i ];
        }

        // Always divides by the full count, empty slots included: with 5 slots, a first insert of
        // (5,0,0) averages to (1,0,0).
        return avg / ( float )avgFrameCount;
    }

    public void clear() {
        for ( int i = 0; i < avgFrameCount; i++ ) {
            frames[ i ] = Vector3.zero;
        }
    }
}
