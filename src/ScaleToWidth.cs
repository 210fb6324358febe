/*
 * Runs once on Start: sets mainWidget's width to the display width minus desiredSideMargin, then
 * refreshes the anchors of the listed widgets so they follow the new size.
 */
using UnityEngine;

public class ScaleToWidth : MonoBehaviour {

	[SerializeField] private UIWidget mainWidget;
	[SerializeField] private UIWidget[] updateWidgets;
	[SerializeField] private int desiredSideMargin = 20;

	void Start() {
		// Example: a display width of 1080 and a margin of 20 give a width of 1060.
		mainWidget.width = DisplaySize.instance.widthInt - desiredSideMargin;

		if (updateWidgets != null) {
			UIWidget iteratedWidget;

			for (int index = updateWidgets.Length - 1; index > -1; index--) {
				iteratedWidget = updateWidgets[index];
				if (iteratedWidget != null) {
					iteratedWidget.UpdateAnchors();
				}
			}
		}
	}

}
