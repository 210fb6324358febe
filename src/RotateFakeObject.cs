/*
 * Rotate snaps the object back to its Awake rotation and, after a 1.5 s delay, spins it by
 * rotation degrees per second; disabling the component cancels both.
 */
using UnityEngine;

public class RotateFakeObject : MonoBehaviour {

    public Vector3 rotation;
    private bool rotate;
    private Quaternion restRotation;

    private void Awake()
    {
        restRotation = transform.rotation;
        enabled = false;
    }

    public void Rotate()
    {
        transform.rotation = restRotation;

        enabled = true;

        rotate = false;
        // Cancels an earlier pending enableRotation so that repeated calls restart the full 1.5 s
        // wait.
        CancelInvoke();
        Invoke( "enableRotation", 1.5f );
    }

    private void enableRotation()
    {
        rotate = true;
    }

    private void OnDisable()
    {
        rotate = false;
        CancelInvoke();
    }

    private void OnDestroy()
    {
        rotate = false;
        CancelInvoke();
    }

    void Update()
    {
        if (rotate)
            transform.Rotate(rotation * Time.deltaTime, Space.Self);
    }
}
