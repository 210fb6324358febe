/*
 * Pressing raises requestRestoreEvent; the restore itself is left to whatever listens.
 */
using UnityEngine;

public class RestorePurchasesCard : MonoBehaviour {

	public static event System.Action requestRestoreEvent;

	[SerializeField] private UILabel priceLabel;

	public void UI_pressed() {
		if (requestRestoreEvent != null) {
			requestRestoreEvent.Invoke();
		}
	}

}
