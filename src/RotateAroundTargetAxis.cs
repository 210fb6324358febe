/*
 * Turns the object about one of its own local axes, through its own position, at angle degrees per
 * second.
 */
using UnityEngine;

public class RotateAroundTargetAxis : MonoBehaviour
{
    public enum TargetAxis
    {
        Right,
        Up,
        Forward
    }

    public TargetAxis targetAxis;
    public float angle = 15f;

    private Transform target;

    private void Awake()
    {
        target = transform;
    }

    private void Update()
    {
        Vector3 rotationAxis = Vector3.zero;

        switch (targetAxis)
        {
            case TargetAxis.Right:
                rotationAxis = target.right;
                break;
            case TargetAxis.Up:
                rotationAxis = target.up;
                break;
            case TargetAxis.Forward:
                rotationAxis = target.forward;
                break;
        }

        // unscaledDeltaTime keeps the spin going when Time.timeScale is slowed or zero; at the
        // default 15 it turns 15 degrees per real second.
        target.RotateAround( target.position, rotationAxis, angle * Time.unscaledDeltaTime );
    }
}
