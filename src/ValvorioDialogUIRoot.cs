/*
 * Holds statically the transform that dialogs are parented under. It is set in Awake, cleared in
 * OnDestroy and null otherwise.
 */
using UnityEngine;

public class ValvorioDialogUIRoot : MonoBehaviour
{
    private static Transform dialogRoot;
    
    private void Awake()
    {
        dialogRoot = this.transform;
    }
    
    private void OnDestroy()
    {
        dialogRoot = null;
    }
    
    public static Transform getDialogRoot()
    {
        return dialogRoot;
    }
}
