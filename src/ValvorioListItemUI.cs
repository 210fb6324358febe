/*
 * Shows a two-label row. setRight also copies the right label's font size to the left label, so
 * both render at one size.
 */
using UnityEngine;

public class ValvorioListItemUI : MonoBehaviour
{
	[SerializeField] private UILabel leftLabel;
    [SerializeField] private UILabel rightLabel;

    public void setLeft(string _leftText)
    {
        this.leftLabel.text = _leftText;
    }
    
    public void setRight(string _rightText)
    {
        this.rightLabel.text = _rightText;

        this.leftLabel.fontSize = this.rightLabel.fontSize;
    }
}
