/*
 * Drives the one-button dialog prefab. create instantiates it under the dialog root, the setters
 * fill the title, description and button face, and UI_onPositivePress raises positiveEvent.
 * tweenIn scales a TweenRoot child, or the whole object, up from 0.001. tweenOutAndDestroy scales
 * it back down and ends in destroy. ValvorioDialogNote and ValvorioDialogTrackComplete both use
 * it.
 */
using System;
using UnityEngine;

public class ValvorioOneButtonDialogUI : MonoBehaviour
{
	[SerializeField] private UILabel titleLabel = null;
    [SerializeField] private UILabel descriptionLabel = null;
    
    [SerializeField] private UILabel buttonLabel = null;
	[SerializeField] private UISprite buttonIcon = null;
	[SerializeField] private UIAtlas spriteAtlas;
	
	
    public event Action positiveEvent;
    
    public static ValvorioOneButtonDialogUI create(string _prefabname = "ValvorioOneButtonDialogUI" )
    {
        // The loaded prefab is fixed. The argument only sets the instance's GameObject name, so
        // ValvorioDialogTrackComplete gets this same prefab named "ValvorioLevelCompleteDialogUI".
        GameObject prefab = Resources.Load<GameObject>("ValvorioOneButtonDialogUI");
        GameObject instance = NGUITools.AddChild(ValvorioDialogUIRoot.getDialogRoot().gameObject, prefab);
        ValvorioOneButtonDialogUI dialogUI = instance.GetComponent<ValvorioOneButtonDialogUI>();
		instance.name = _prefabname;
        
        return dialogUI;
    }

	public void tweenOutAndDestroy()
    {
        // FindChild looks at direct children only.
        Transform tweenRoot = transform.FindChild("TweenRoot");
        
        GameObject tweenTarget = this.gameObject;
        
        if (tweenRoot != null)
        {
            tweenTarget = tweenRoot.gameObject;
        }
        
        // After a 0.1 s delay, the view shrinks to 0.001 over 0.2 s, about 0.3 s in all. NGUI then
        // sends "destroy" to this object, which runs destroy() below.
        TweenScale tweenScale = UITweener.Begin<TweenScale>(tweenTarget, 0.2f);
        tweenScale.to = Vector3.one * 0.001f;
        tweenScale.from = Vector3.one;
        tweenScale.delay = 0.1f;
        tweenScale.PlayForward();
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
        
        // With the default 0.3 s, the view grows from 0.001 to full scale.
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
        
        // titleLabel doubles as the destroyed flag for the guard. Unity's Destroy only takes
        // effect at the end of the frame.
        this.titleLabel = null;
        this.descriptionLabel = null;
        this.buttonLabel = null;
        
        UnityEngine.Object.Destroy(this.gameObject);
    }
    
    public void setTitle(string _text)
    {
        // Invariant upper case, e.g. "Track complete" becomes "TRACK COMPLETE".
        this.titleLabel.text = _text.ToUpperInvariant();
    }
    
    public void setDescription(string _text)
    {
        this.descriptionLabel.text = _text;
    }
    
    public void setButtonLabel(string _text)
    {
		this.buttonLabel.text = _text;

		// The label text doubles as a sprite name. "UI-Icon-Check" shows as an icon if the atlas
		// has a sprite by that name, and as plain text otherwise.
		UISpriteData spriteData =this.spriteAtlas.GetSprite(_text);
        
		if( spriteData != null )
        {
            NGUITools.SetActive( this.buttonIcon.gameObject, true );
            NGUITools.SetActive( this.buttonLabel.gameObject, false );

			this.buttonIcon.spriteName = _text;
        }
        else
        {
            NGUITools.SetActive( this.buttonIcon.gameObject, false );
            NGUITools.SetActive( this.buttonLabel.gameObject, true );
        }

    }
    
    /// <summary>
    /// Nothing happens with no subscriber. The wrappers subscribe in their show methods.
    /// </summary>
    public void UI_onPositivePress()
    {
        if (this.positiveEvent != null)
        {
            this.positiveEvent.Invoke();
        }
    }

}
