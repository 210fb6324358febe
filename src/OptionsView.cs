/*
 * Options screen that initialize hooks to MainMenu's enterMenu and exitMenu events to show and
 * hide its root. Each time it is enabled, it lays out the grid again and resets the scroll
 * position.
 */
using UnityEngine;

public class OptionsView : MonoBehaviour {

	static OptionsView Instance;

	[SerializeField] private GameObject myViewRoot;

	[SerializeField] private UIScrollView scrollView;
	[SerializeField] private UIGrid grid;

	public static void initialize(OptionsView _instance) {
		Instance										= _instance;

		// Removing before adding keeps a single subscription if initialize is called again.
		MainMenu.enterMenu								-= Instance.show;
		MainMenu.enterMenu								+= Instance.show;

		MainMenu.exitMenu								-= Instance.hide;
		MainMenu.exitMenu								+= Instance.hide;
	}

	void OnEnable() {
		grid.Reposition ();
		scrollView.ResetPosition ();
	}
		
	private void show() {
		NGUITools.SetActive(myViewRoot, true);
	}

	private void hide() {
		NGUITools.SetActive(myViewRoot, false);
	}
}
