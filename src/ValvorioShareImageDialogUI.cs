/*
 * Drives the image-sharing dialog prefab. create instantiates it under the dialog root, setTexture
 * puts the image on a UITexture, the other setters fill the title, description and button faces,
 * and the press methods raise positiveEvent and negativeEvent. tweenIn and tweenOutAndDestroy
 * scale the TweenRoot child, or the whole object. tweenOutAndDestroy ends in destroy, triggered by
 * NGUI's tween-finished message.
 */
using System;
using UnityEngine;

public class ValvorioShareImageDialogUI : MonoBehaviour
{
    /// <summary>
    /// The name of the direct child that the tweens scale instead of the whole object.
    /// </summary>
    private const string TWEEN_ROOT_NAME = "TweenRoot";

	[SerializeField] private UILabel titleLabel = null;
    [SerializeField] private UILabel descriptionLabel = null;
    
    [SerializeField] private UILabel positiveLabel = null;
    [SerializeField] private UISprite positiveIcon = null;
    [SerializeField] private UILabel negativeLabel = null;
    [SerializeField] private UISprite negativeIcon = null;
	
	[SerializeField] private UITexture imageTex = null;
	[SerializeField] private UIAtlas spriteAtlas;
	
	
    public event Action positiveEvent;
    public event Action negativeEvent;
    
    public static ValvorioShareImageDialogUI create()
    {
        // Loaded from Resources by name on each call. create throws if no ValvorioDialogUIRoot is
        // live.
        GameObject prefab = Resources.Load<GameObject>("ValvorioShareImageDialogUi");
        GameObject instance = NGUITools.AddChild(ValvorioDialogUIRoot.getDialogRoot().gameObject, prefab);
        ValvorioShareImageDialogUI dialogUI = instance.GetComponent<ValvorioShareImageDialogUI>();
        
        return dialogUI;
    }
    
    public void tweenOutAndDestroy()
    {
        // FindChild searches direct children only, so a deeper TweenRoot is not found and the
        // whole object scales.
        Transform tweenRoot = transform.FindChild( TWEEN_ROOT_NAME );
        
        GameObject tweenTarget = this.gameObject;
        
        if (tweenRoot != null)
        {
            tweenTarget = tweenRoot.gameObject;
        }
        
        // Shrinks to 0.001 over 0.2 s after a 0.1 s delay, so the destroy message arrives about
        // 0.3 s after the call.
        TweenScale tweenScale = UITweener.Begin<TweenScale>(tweenTarget, 0.2f);
        tweenScale.to = Vector3.one * 0.001f;
        tweenScale.from = Vector3.one;
        tweenScale.delay = 0.1f;
        tweenScale.PlayForward();
        tweenScale.eventReceiver = this.gameObject;
        // NGUI sends this method name to eventReceiver when the tween finishes, which runs
        // destroy() below.
        tweenScale.callWhenFinished = "destroy";
    }
    
    public void tweenIn(float duration = 0.3f)
    {
        Transform tweenRoot = transform.FindChild( TWEEN_ROOT_NAME );
        
        GameObject tweenTarget = this.gameObject;
        
        if (tweenRoot != null)
        {
            tweenTarget = tweenRoot.gameObject;
        }
        
        // With the default duration, the view grows from 0.001 to full scale over 0.3 s.
        TweenScale tweenScale = UITweener.Begin<TweenScale>(tweenTarget, duration);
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
        
        // Clearing titleLabel marks the view as destroyed, so later calls, such as a second close,
        // return early.
        this.titleLabel = null;
        this.descriptionLabel = null;
        this.positiveLabel = null;
        this.negativeLabel = null;
        
        UnityEngine.Object.Destroy(this.gameObject);
    }
    
    public void setTitle(string _text)
    {
        // The title is uppercased with invariant rules, e.g. "Share photo" becomes "SHARE PHOTO".
        this.titleLabel.text = _text.ToUpperInvariant();
    }
    
    public void setDescription(string _text)
    {
        this.descriptionLabel.text = _text;
    }
	
	public void setTexture(Texture2D _tex)
	{
		// ValvorioShareImageDialog calls this on every show, so a reopened dialog displays the new
		// image.
		this.imageTex.mainTexture = _tex;
	}
    
    public void setPositiveLabel(string _text)
    {
		this.positiveLabel.text = _text;

		// The text doubles as a sprite name. A matching atlas sprite replaces the label with an
		// icon, and otherwise the label shows the text. The label text is set either way.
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
		this.negativeLabel.text = _text;

		// This follows the same sprite-or-text rule as setPositiveLabel.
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
    /// Raised only when something is subscribed. The wrapper hooks this in its showDialog.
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
