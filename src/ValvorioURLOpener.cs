/*
 * Opens a URL only after the user confirms a two-button dialog; the handler on the positive button
 * captures the URL and opens it.
 */
using UnityEngine;

public static class ValvorioURLOpener {

	public static void openURL(string _url) {
		ValvorioDialog dialog = new ValvorioDialog("UI-Icon-Check", "Cancel");
		dialog.positiveEvent += delegate { 
			openURLImmediate(_url);
		};
		dialog.show("Leaving game", "This will open DISCORUN Facebook page.");
	}

	private static void openURLImmediate(string _url) {
		// A null, empty or whitespace-only URL does nothing.
		if (string.IsNullOrEmpty(_url) || string.IsNullOrEmpty(_url.Trim())) {
			return;
		}

		Application.OpenURL(_url);
	}

}
