/*
 * Spins the object by rotation degrees per second, only while a camera renders it.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public Vector3 rotation;

    private void OnWillRenderObject()
    {
        transform.Rotate(rotation * Time.deltaTime, Space.Self);
    }
}
