/*
 * Spins the object each frame by rotation degrees per real second, ignoring timeScale.
 */
using UnityEngine;

public class RotateOnUpdate : MonoBehaviour
{

    public Vector3 rotation;

    private void Update()
    {
        transform.Rotate( rotation * Time.unscaledDeltaTime, Space.Self);
    }
}
