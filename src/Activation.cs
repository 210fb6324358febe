/*
 * Base component whose virtual hooks let a list show or hide its GameObject; converter setup hides
 * it by default.
 */
using UnityEngine;

public class Activation : MonoBehaviour
{
    
    public virtual void SetToPreCondition()
    {
        
    }

    public virtual void converterSetup()
    {
        DeActivate();
    }

    public virtual void Activate()
    {
        this.gameObject.SetActive(true);
    }

    public virtual void DeActivate()
    {
        this.gameObject.SetActive(false);
    }
}
