/*
 * Waiting dialog with a title, a description and an optional button, created from a Resources
 * prefab under the shared dialog root. The button can be shown or hidden, and pressing it raises
 * canceledEvent. destroy removes the dialog.
 */
using UnityEngine;
using System;


public class ValvorioWaitDialogUI : MonoBehaviour
{
    public event Action canceledEvent;

    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel descriptionLabel;
    [SerializeField]
    private UILabel buttonLabel;
    [SerializeField]
    private GameObject buttonRoot;





    public static ValvorioWaitDialogUI create()
    {
        var res = Resources.Load<GameObject>("ValvorioWaitDialogUI");
        var obj = NGUITools.AddChild(ValvorioDialogUIRoot.getDialogRoot().gameObject, res);
        var dialog = obj.GetComponent<ValvorioWaitDialogUI>();
        return dialog;
    }

    public void destroy()
    {
        // titleLabel is nulled on the first call, so a repeated call returns here and the object
        // is destroyed only once.
        if (titleLabel == null)
            return;

        this.titleLabel = null;
        this.descriptionLabel = null;
        this.buttonLabel = null;

        GameObject.Destroy(this.gameObject);
    }

    public void setTitle(string _text)
    {
        this.titleLabel.text = _text;
    }

    public void setDescription(string _text)
    {
        this.descriptionLabel.text = _text;
    }

    public void setButtonLabel(string _text)
    {
        this.buttonLabel.text = _text;
    }

    public void enableButton()
    {
        this.buttonRoot.SetActive(true);
    }

    public void disableButton()
    {
        this.buttonRoot.SetActive(false);
    }



    /// <summary>
    /// Only raises the event; subscribers decide whether to destroy the dialog.
    /// </summary>
    public void UI_onButtonPress()
    {
        if (this.canceledEvent != null)
            this.canceledEvent();
    }
}
