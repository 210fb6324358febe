/*
 * Raises fullClickEvent only when a press is followed by a release without the pointer leaving;
 * hovering out cancels the pending click.
 */
using UnityEngine;
using UnityEngine.Events;

public class FullClick : MonoBehaviour {
	public UnityEvent fullClickEvent;
	int state = 0; //out, hover, press
	
	public void UI_onPress() {
		if (state < 1) {
			state = 1;
		}
	}

	public void UI_onRelease() {
		if (state ==1) {
			state = 0;
            if (fullClickEvent != null) {
                fullClickEvent.Invoke();
            }
		}
	}
	
	public void UI_onHoverOut() {
		state = 0;
	}
}
