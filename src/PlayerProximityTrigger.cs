/*
 * Raises triggeredEvent once when a collider on layer 28 enters this object's trigger, then
 * switches its own collider off so it stays silent until Game.trackRestartEvent turns it back on.
 */
using UnityEngine;
using System;

public class PlayerProximityTrigger : MonoBehaviour
{

    private Collider myCollider;

    public event Action triggeredEvent;

    private void Awake()
    {
        myCollider = GetComponent<Collider>();
        Game.trackRestartEvent += reset;
    }

    private void reset()
    {
        myCollider.enabled = true;
    }

    void OnDestroy()
    {
		Game.trackRestartEvent -= reset;
    }

    private void sendTriggerEvent()
    {
        if (triggeredEvent != null)
        {
            triggeredEvent();
        }
    }

    void OnTriggerEnter( Collider _intruder )
    {
        if (_intruder.gameObject.layer == 28)
        {
            sendTriggerEvent();
            myCollider.enabled = false;
        }
    }
}
