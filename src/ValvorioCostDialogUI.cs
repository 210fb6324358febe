/*
 * Instantiates the cost dialog prefab under the dialog root, sets its title, description, cost and
 * button labels, and scales it in and out with NGUI tweens. ValvorioCostDialog calls create, the
 * setters and tweenIn when showing, and listens to positiveEvent and negativeEvent. On a choice it
 * calls tweenOutAndDestroy, whose tween ends by calling destroy.
 */
using UnityEngine;

/// <summary>
/// NGUI view for ValvorioCostDialog; button labels that name atlas sprites are shown as icons
/// instead.
/// </summary>
public class ValvorioCostDialogUI : MonoBehaviour {

    public event System.Action positiveEvent;
    public event System.Action negativeEvent;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    private UILabel positiveLabel;

    [SerializeField]
    private UISprite positiveIcon;

    [SerializeField]
    private UISprite costIcon;

    [SerializeField]
    private UILabel costLabel;

    [SerializeField]
    private UILabel negativeLabel;

    [SerializeField]
    private UISprite negativeIcon;
    
    [SerializeField]
    private UIAtlas spriteAtlas;
    
    /// <summary>
    /// The prefab is loaded from Resources by name and added as a child of the dialog root through
    /// NGUITools.AddChild. The returned component is null if the prefab lacks this script.
    /// </summary>
    public static ValvorioCostDialogUI create() {
        GameObject loadedObject = Resources.Load<GameObject>("ValvorioCostDialogUI");
        GameObject instance = NGUITools.AddChild(ValvorioDialogUIRoot.getDialogRoot().gameObject, loadedObject);
        instance.name = "ValvorioCostDialogUI";
        ValvorioCostDialogUI taggedComponent = instance.GetComponent<ValvorioCostDialogUI>();
        return taggedComponent;
    }

    /// <summary>
    /// Tweens the TweenRoot child if there is one, else the whole object, from full scale down to a
    /// thousandth over 0.2 s after a 0.1 s delay. NGUI then sends the message named in
    /// callWhenFinished to eventReceiver, so renaming destroy breaks the cleanup.
    /// </summary>
    public void tweenOutAndDestroy() {
        Transform tweenRoot = transform.FindChild("TweenRoot");
        GameObject tweenRootObject = this.gameObject;
        if (tweenRoot != null) {
            tweenRootObject = tweenRoot.gameObject;
        }

        TweenScale tweenScale = UITweener.Begin<TweenScale>(tweenRootObject, 0.2f);
        tweenScale.to = Vector3.one * 0.001f;
        tweenScale.from = Vector3.one;
        tweenScale.delay = 0.1f;
        tweenScale.PlayForward();
        tweenScale.eventReceiver = this.gameObject;
        tweenScale.callWhenFinished = "destroy";
    }
    
	/// <summary>
	/// Scales the same target from a thousandth up to full size; ValvorioCostDialog calls it on
	/// every show.
	/// </summary>
	public void tweenIn(float duration = 0.3f) {
        Transform tweenRoot = transform.FindChild("TweenRoot");
        GameObject tweenRootObject = this.gameObject;
        if (tweenRoot != null) {
            tweenRootObject = tweenRoot.gameObject;
        }

        TweenScale tweenScale = UITweener.Begin<TweenScale>(tweenRootObject, duration);
        tweenScale.from = Vector3.one * 0.001f;
        tweenScale.to = Vector3.one;
        tweenScale.PlayForward();
	}

    public void destroy() {
        // A null titleLabel marks an instance already destroyed, so a second call does nothing.
        if (this.titleLabel == null) {
            return;
        }

        this.titleLabel = null;
        this.descriptionLabel = null;
        this.positiveLabel = null;
        this.negativeLabel = null;
        Destroy(this.gameObject);
    }

    public void setTitle(string _text) {
        // Titles are shown in upper case; a null title throws here.
        titleLabel.text = _text.ToUpperInvariant();
    }

    public void setDescription(string _text) {
        descriptionLabel.text = _text;
    }

    public void setCostLabel(string _iconSpriteName, string _costText, Color _iconColor, Color _textColor) {
        costLabel.text = _costText;
        costLabel.color = _textColor;

        // An icon name missing from the atlas hides the cost icon and leaves only the text. A
        // found name re-activates the icon if an earlier call hid it.
        UISpriteData spriteData = this.spriteAtlas.GetSprite(_iconSpriteName);
        if (spriteData != null) {
            if (!costIcon.isActiveAndEnabled) {
                NGUITools.SetActive(costIcon.gameObject, true);
            }
            costIcon.spriteName = _iconSpriteName;
            costIcon.color = _iconColor;
        } else {
            NGUITools.SetActive(costIcon.gameObject, false);
        }
    }
    
    public void setPositiveLabel(string _text) {
        positiveLabel.text = _text;

        // Exactly one of icon and label stays active; the label text is set even when the icon is
        // the one shown.
        UISpriteData spriteData = this.spriteAtlas.GetSprite(_text);
        if (spriteData != null) {
            NGUITools.SetActive(this.positiveIcon.gameObject, true);
            NGUITools.SetActive(this.positiveLabel.gameObject, false);
            this.positiveIcon.spriteName = _text;
        } else {
            NGUITools.SetActive(this.positiveIcon.gameObject, false);
            NGUITools.SetActive(this.positiveLabel.gameObject, true);
        }
    }

    public void setNegativeLabel(string _text) {
        negativeLabel.text = _text;

        UISpriteData spriteData = this.spriteAtlas.GetSprite(_text);
        if (spriteData != null) {
            NGUITools.SetActive(this.negativeIcon.gameObject, true);
            NGUITools.SetActive(this.negativeLabel.gameObject, false);
            this.negativeIcon.spriteName = _text;
        } else {
            NGUITools.SetActive(this.negativeIcon.gameObject, false);
            NGUITools.SetActive(this.negativeLabel.gameObject, true);
        }
    }
    
    public void UI_onPositivePress() {
        if (positiveEvent != null) {
            positiveEvent();
        }
    }
    public void UI_onNegativePress() {
        if (negativeEvent != null) {
            negativeEvent();
        }
    }
}
