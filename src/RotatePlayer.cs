/*
 * Turns the object by drag: horizontal drag yaws it about world up, and vertical drag pitches it
 * about its own x axis.
 */
using UnityEngine;

public class RotatePlayer : MonoBehaviour {

    private float rotateMultiplier = 20;

	private void OnDrag( Vector2 delta )
	{
        transform.Rotate(new Vector3(0, -delta.x, 0) * VisualEffects.pixelsToWorld * rotateMultiplier, Space.World);
        transform.Rotate( new Vector3(delta.y, 0, 0) * VisualEffects.pixelsToWorld * rotateMultiplier, Space.Self);
    }
	
}
