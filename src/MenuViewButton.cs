/*
 * Menu tab button that reports a click through the static pressedEvent but changes its selected
 * state only when MenuSwitcher raises buttonSelectedEvent. When that event names a button, every
 * subscribed button selects itself if it is the named one and deselects otherwise. A click alone
 * therefore does not select the button.
 */
using UnityEngine;

public class MenuViewButton : MonoBehaviour {

	public enum SelectionState {
		NotSelected		= 0,
		Selected		= 1
	}

	public SelectionState state;
	public GameObject menuViewRoot;

	[SerializeField] private UISprite icon;

	public static event System.Action<MenuViewButton>	pressedEvent;

	void Start() {
		// Removing the handler before adding it keeps at most one subscription of it.
		UIColors.themeChangedEvent			-= updateTheme;
		UIColors.themeChangedEvent			+= updateTheme;
		updateTheme();

		MenuSwitcher.buttonSelectedEvent	-= onButtonSelect;
		MenuSwitcher.buttonSelectedEvent	+= onButtonSelect;

		// A button marked Selected in the inspector raises the same press event at startup that a
		// click would.
		if (state == SelectionState.Selected) {
			UI_OnClick();
		}
	}

	void OnDestroy() {
		MenuSwitcher.buttonSelectedEvent	-= onButtonSelect;
		UIColors.themeChangedEvent			-= updateTheme;
	}

	private void onButtonSelect(MenuViewButton _button) {
		if (_button == this) {
			select();
		} else {
			deselect();
		}
	}

	private void updateTheme() {
	}

	public void UI_OnClick() {
		if (pressedEvent != null) {
			pressedEvent.Invoke(this);
		}
	}

	[ContextMenu("Set as selected")]
	public void select() {
		// These guards make select and deselect idempotent, so a repeated call changes neither the
		// state nor the visuals.
		if (state == SelectionState.NotSelected) {
			state = SelectionState.Selected;
			visualOn();
		}
	}

	[ContextMenu("Set as deselected")]
	public void deselect() {
		if (state == SelectionState.Selected) {
			state = SelectionState.NotSelected;
			visualOff();
		}
	}

	void visualOn() {
	}

	void visualOff() {
	}

}
