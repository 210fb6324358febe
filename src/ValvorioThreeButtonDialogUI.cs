/*
 * Dialog with a title, a description and positive, negative and cancel buttons, created from a
 * Resources prefab under the shared dialog root. Callers set the texts, subscribe to the three
 * button events and play tweenIn. tweenOutAndDestroy shrinks the dialog and, when the tween ends,
 * calls destroy, which removes the object. A button text that matches a sprite name in spriteAtlas
 * is shown as that icon instead of as text.
 */
using UnityEngine;
using System;

public class ValvorioThreeButtonDialogUI : MonoBehaviour
{
    /// <summary>
    /// Child whose scale is tweened; when it is absent, the whole dialog object is scaled.
    /// </summary>
    private const string TWEEN_ROOT_NAME = "TweenRoot";

    public event Action positiveEvent;
    public event Action negativeEvent;
    public event Action cancelEvent;


    [SerializeField]
    private UIAtlas spriteAtlas;
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    private ValvorioButtonUI positiveButton;
    [SerializeField]
    private ValvorioButtonUI negativeButton;
    [SerializeField]
    private ValvorioButtonUI cancelButton;

    [SerializeField]
    private UILabel positiveLabel;
    [SerializeField]
    private UISprite positiveIcon;

    [SerializeField]
    private UILabel negativeLabel;
    [SerializeField]
    private UISprite negativeIcon;

    [SerializeField]
    private UILabel cancelLabel;
    [SerializeField]
    private UISprite cancelIcon;




    public static ValvorioThreeButtonDialogUI create()
    {
        var res = Resources.Load<GameObject>("ValvorioThreeButtonDialogUI");
        var obj = NGUITools.AddChild(ValvorioDialogUIRoot.getDialogRoot().gameObject, res);
        var dialog = obj.GetComponent<ValvorioThreeButtonDialogUI>();
        return dialog;
    }

    /// <summary>
    /// Only the positive and negative buttons can be disabled; any other option does nothing.
    /// </summary>
    public void disableButton(ValvorioButtonUI.DisableButtonOption _button)
    {
        switch (_button)
        {
            case ValvorioButtonUI.DisableButtonOption.Positive:
                positiveButton.disable();
                break;
            case ValvorioButtonUI.DisableButtonOption.Negative:
                negativeButton.disable();
                break;
        }
    }

    public void setDescriptionAlignment(NGUIText.Alignment _alignment)
    {
        descriptionLabel.alignment = _alignment;
    }

    public void tweenOutAndDestroy()
    {
        var root = transform.FindChild(TWEEN_ROOT_NAME);
        var controlObj = gameObject;
        if (root != null)
            controlObj = root.gameObject;

        // Shrinks from full size to 0.001 over 0.2 s after a 0.1 s delay. NGUI then calls destroy
        // by name through callWhenFinished, so the method name and this string must stay in step.
        var tween = TweenScale.Begin<TweenScale>(controlObj, 0.2f);
        tween.to = Vector3.one * 0.001f;
        tween.from = Vector3.one;
        tween.delay = 0.1f;
        tween.PlayForward();
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "destroy";
    }

    /// <summary>
    /// Grows the dialog from 0.001 to full size, taking 0.3 s by default.
    /// </summary>
    public void tweenIn(float duration = 0.3f)
    {
        var root = transform.FindChild(TWEEN_ROOT_NAME);
        var controlObj = gameObject;
        if (root != null)
            controlObj = root.gameObject;

        var tween = TweenScale.Begin<TweenScale>(controlObj, duration);
        tween.from = Vector3.one * 0.001f;
        tween.to = Vector3.one;
        tween.PlayForward();
    }

    public void destroy()
    {
        // titleLabel is nulled below, so a second call returns early and the object is destroyed
        // only once.
        if (titleLabel == null)
            return;

        this.titleLabel = null;
        this.descriptionLabel = null;

        this.positiveLabel = null;
        this.negativeLabel = null;
        this.cancelLabel = null;

        GameObject.Destroy(this.gameObject);
    }

    public void setTitle(string _text)
    {
        // Titles are always shown in upper case.
        this.titleLabel.text = _text.ToUpperInvariant();
    }

    public void setDescription(string _text)
    {
        this.descriptionLabel.text = _text;
    }

    public void setPositiveLabel(string _text)
    {
        this.setLabel(_text, positiveLabel, positiveIcon);
    }

    public void setNegativeLabel(string _text)
    {
        this.setLabel(_text, negativeLabel, negativeIcon);
    }

    public void setCancelLabel(string _text)
    {
        this.setLabel(_text, cancelLabel, cancelIcon);
    }

    public void setLabel(string _text, UILabel _label, UISprite _sprite)
    {
        _label.text = _text;

        // A text that names a sprite in the atlas shows only the icon; any other text shows only
        // the label. The label text is set in both cases.
        if (this.spriteAtlas.GetSprite(_text) != null)
        {
            NGUITools.SetActive(_sprite.gameObject, true);
            NGUITools.SetActive(_label.gameObject, false);
            _sprite.spriteName = _text;
        }
        else
        {
            NGUITools.SetActive(_sprite.gameObject, false);
            NGUITools.SetActive(_label.gameObject, true);
        }
    }




    /// <summary>
    /// The press handlers only raise events; closing the dialog is up to the subscribers.
    /// </summary>
    public void UI_onPositivePress()
    {
        if (positiveEvent != null)
            positiveEvent();
    }

    public void UI_onNegativePress()
    {
        if (negativeEvent != null)
            negativeEvent();
    }

    public void UI_onCancelPress()
    {
        if (cancelEvent != null)
            cancelEvent();
    }
}
