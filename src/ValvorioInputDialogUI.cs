/*
 * Drives a text-input dialog prefab. create instantiates it under the dialog root, the setters
 * fill the title, description and button labels, getCurrentInput reads what was typed, and the two
 * press methods raise positiveEvent and negativeEvent. It has no tweens and shows its title as
 * given, without uppercasing.
 */
using System;
using UnityEngine;

public class ValvorioInputDialogUI : MonoBehaviour
{
	[SerializeField] private UILabel titleLabel = null;
    [SerializeField] private UILabel descriptionLabel = null;
    
    [SerializeField] private UILabel positiveLabel = null;
    [SerializeField] private UILabel negativeLabel = null;

    [SerializeField] private UIInput inputField = null;
    
    public event Action positiveEvent;
    public event Action negativeEvent;
    
    public static ValvorioInputDialogUI create()
    {
        GameObject prefab = Resources.Load<GameObject>("ValvorioInputDialogUI");
        // This throws if no ValvorioDialogUIRoot is live, since getDialogRoot() then returns null.
        GameObject instance = NGUITools.AddChild(ValvorioDialogUIRoot.getDialogRoot().gameObject, prefab);
        ValvorioInputDialogUI dialogUI = instance.GetComponent<ValvorioInputDialogUI>();
        
        return dialogUI;
    }

    public void destroy()
    {
        if( this.titleLabel == null ) //already destroyed (Valvorio dialog UI can be closed more than once)
        {
            return;
        }
        
        // Clearing titleLabel lets the guard above skip later calls. After this, the setters hit
        // null labels, so the view must not be reused.
        this.titleLabel = null;
        this.descriptionLabel = null;
        this.positiveLabel = null;
        this.negativeLabel = null;
        
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public string getCurrentInput()
    {
        // The typed value, not the label, which may show placeholder or masked text.
        return this.inputField.value;
    }
    
    public void setTitle(string _text)
    {
        this.titleLabel.text = _text;
    }
    
    public void setDescription(string _text)
    {
        this.descriptionLabel.text = _text;
    }
    
    public void setPositiveLabel(string _text)
    {
        this.positiveLabel.text = _text;
    }

    public void setNegativeLabel(string _text)
    {
        this.negativeLabel.text = _text;
    }
    
    /// <summary>
    /// Nothing happens if no handler is subscribed.
    /// </summary>
    public void UI_onPositivePress()
    {
        if (this.positiveEvent != null)
        {
            this.positiveEvent.Invoke();
        }
    }
    
    public void UI_onNegativePress()
    {
        if (this.negativeEvent != null)
        {
            this.negativeEvent.Invoke();
        }
    }
}
