/*
 * In Awake, sets rqueue as the render queue of this renderer's own material instance.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
    public int rqueue;

    void Awake()
    {
        renderer.material.renderQueue = rqueue;
    }
}
