/*
 * Activation that detaches and hides its rigidbody's object up front and stays active through
 * converter setup.
 */
using UnityEngine;

public class ActivationRigidBody : Activation
{
    public override void SetToPreCondition()
    {
        this.rigidbody.transform.parent = null;
        this.rigidbody.gameObject.SetActive(false);
    }

    public override void converterSetup()
    {
        //do nothing and never sleep.
    }
}
