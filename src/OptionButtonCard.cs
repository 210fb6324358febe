/*
 * Base option card: subclasses assign clickAction and call setVisualState, which shows exactly one
 * of the enabled and disabled objects.
 */
using UnityEngine;

public class OptionButtonCard : MonoBehaviour {
	protected System.Action clickAction;
	[SerializeField] protected GameObject enabledObject;
	[SerializeField] protected GameObject disabledObject;

	public void setVisualState(bool enabled) {
		NGUITools.SetActive (enabledObject, enabled);
		NGUITools.SetActive (disabledObject, !enabled);
	}

	public void UI_OnClick() {
		clickAction.Invoke ();
	}
}
