/*
 * Drives a two-button NGUI dialog prefab. create instantiates it under the dialog root, the
 * setters fill the title, description and button faces, and UI_onPositivePress and
 * UI_onNegativePress turn presses into positiveEvent and negativeEvent. tweenIn scales the dialog
 * up from near zero. tweenOutAndDestroy scales it down and then destroys it, both acting on a
 * TweenRoot child when one exists.
 */
using System;
using UnityEngine;

public class ValvorioDialogUI : MonoBehaviour
{
    [SerializeField] private UIAtlas spriteAtlas;
	[SerializeField] private UILabel titleLabel = null;
    [SerializeField] private UILabel descriptionLabel = null;
    
    [SerializeField] private ValvorioButtonUI positiveButton = null;
    [SerializeField] private ValvorioButtonUI negativeButton = null;

    [SerializeField] private UILabel positiveLabel = null;
    [SerializeField] private UISprite positiveIcon = null;
    [SerializeField] private UILabel negativeLabel = null;
    [SerializeField] private UISprite negativeIcon = null;
    
    public event Action positiveEvent;
    public event Action negativeEvent;
    
    public static ValvorioDialogUI create()
    {
        // The prefab is loaded from a Resources folder by name on each call. The result is the
        // asset, which AddChild then instantiates.
        GameObject prefab = Resources.Load<GameObject>("ValvorioTwoButtonDialogUI");
        // Needs a live ValvorioDialogUIRoot in the scene, otherwise getDialogRoot() returns null and
        // this line throws.
        GameObject instance = NGUITools.AddChild(ValvorioDialogUIRoot.getDialogRoot().gameObject, prefab);
        // GetComponent returns null if the prefab root has no ValvorioDialogUI.
        ValvorioDialogUI dialogUI = instance.GetComponent<ValvorioDialogUI>();

        return dialogUI;
    }

    /// <summary>
    /// Any other option value does nothing.
    /// </summary>
    public void disableButton(ValvorioButtonUI.DisableButtonOption _button)
    {
        switch(_button)
        {
            case ValvorioButtonUI.DisableButtonOption.Positive:
                this.positiveButton.disable();
                break;
            case ValvorioButtonUI.DisableButtonOption.Negative:
                this.negativeButton.disable();
                break;
            default:
                break;
        }
    }

    public void setDescriptionAlignment(NGUIText.Alignment _alignment)
    {
        this.descriptionLabel.alignment = _alignment;
    }

    public void tweenOutAndDestroy()
    {
        // FindChild searches direct children only, so TweenRoot must sit right under this object
        // to be used.
        Transform tweenRoot = transform.FindChild("TweenRoot");

        GameObject tweenTarget = this.gameObject;

        if (tweenRoot != null)
        {
            tweenTarget = tweenRoot.gameObject;
        }

        // The timeline is a 0.1 s delay, then 0.2 s from full scale down to 0.001, so the dialog
        // vanishes about 0.3 s after the call.
        TweenScale tweenScale = UITweener.Begin<TweenScale>(tweenTarget, 0.2f);
        tweenScale.to = Vector3.one * 0.001f;
        tweenScale.from = Vector3.one;
        tweenScale.delay = 0.1f;
        tweenScale.PlayForward();
        // When the tween ends, NGUI sends the message "destroy" to this object, which runs
        // destroy() below.
        tweenScale.eventReceiver = this.gameObject;
        tweenScale.callWhenFinished = "destroy";
    }

    public void tweenIn(float duration = 0.3f)
    {
        Transform tweenRoot = transform.FindChild("TweenRoot");
        
        GameObject tweenTarget = this.gameObject;
        
        if (tweenRoot != null)
        {
            tweenTarget = tweenRoot.gameObject;
        }
        
        TweenScale tweenScale = UITweener.Begin<TweenScale>(tweenTarget, duration);
        // With the default duration, the dialog grows from 0.001 to full scale in 0.3 s.
        tweenScale.from = Vector3.one * 0.001f;
        tweenScale.to = Vector3.one;
        tweenScale.PlayForward();
    }

    public void destroy()
    {
        if( this.titleLabel == null ) //already destroyed (Valvorio dialog UI can be closed more than once)
        {
            return;
        }

        // Nulling titleLabel is what the guard above checks. Unity's Destroy only takes effect at
        // the end of the frame, so the guard is what stops repeat calls before then.
        this.titleLabel = null;
        this.descriptionLabel = null;
        this.positiveLabel = null;
        this.negativeLabel = null;
        
        UnityEngine.Object.Destroy(this.gameObject);
    }
    
    public void setTitle(string _text)
    {
        // The title is uppercased with invariant rules, e.g. "Level 1" becomes "LEVEL 1".
        this.titleLabel.text = _text.ToUpperInvariant();
    }
    
    public void setDescription(string _text)
    {
        this.descriptionLabel.text = _text;
    }
    
    public void setPositiveLabel(string _text)
    {
		// The text doubles as a sprite name. If the atlas has a sprite called exactly that, the
		// icon shows it and the label hides. Otherwise the label shows the text.
		this.positiveLabel.text = _text;

        UISpriteData spriteData =this.spriteAtlas.GetSprite(_text);

        if( spriteData != null )
        {      
             NGUITools.SetActive( this.positiveIcon.gameObject, true );
             NGUITools.SetActive( this.positiveLabel.gameObject, false );

			this.positiveIcon.spriteName = _text;
        }
        else
        {
            NGUITools.SetActive( this.positiveIcon.gameObject, false );
            NGUITools.SetActive( this.positiveLabel.gameObject, true );
        }
    }

    public void setNegativeLabel(string _text)
    {
		// This follows the same sprite-or-text rule as setPositiveLabel.
		this.negativeLabel.text = _text;

		UISpriteData spriteData =this.spriteAtlas.GetSprite(_text);

         if( spriteData != null )
        {
        	NGUITools.SetActive( this.negativeIcon.gameObject, true );
        	NGUITools.SetActive( this.negativeLabel.gameObject, false );
			
            this.negativeIcon.spriteName = _text;
        }
        else
        {
            NGUITools.SetActive( this.negativeIcon.gameObject, false );
            NGUITools.SetActive( this.negativeLabel.gameObject, true );
        }
    }
    
    /// <summary>
    /// This does nothing when no handler is subscribed.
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
