/*
 * Base power-up whose Execute does nothing until a subclass overrides it.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{

    public virtual void Execute()
    {

    }
}
