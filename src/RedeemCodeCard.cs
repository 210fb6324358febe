/*
 * Card that opens a text input dialog when pressed and passes the entered code to
 * ValvorioBatch.redeemCode when Redeem is chosen. create instantiates the card under a parent from
 * the RedeemCodeCard resource, loading the prefab only once.
 */
using UnityEngine;

public class RedeemCodeCard : MonoBehaviour {

	private static GameObject prefab;

	public static RedeemCodeCard create(GameObject _parent) {
		if (prefab == null) {
			prefab = Resources.Load<GameObject>("RedeemCodeCard");
		}

		GameObject newobj = NGUITools.AddChild(_parent, prefab);
		RedeemCodeCard newScript = newobj.GetComponent<RedeemCodeCard>();
		PreferredSortingPosition position = newobj.GetComponent<PreferredSortingPosition>();

		return newScript;
	}

	public void UI_pressed() {
		ValvorioDialogInput dialog = new ValvorioDialogInput("Redeem", "Cancel");
		// Each press builds a new dialog, so each handler subscription belongs to its own dialog.
		dialog.positiveEvent += handleCode;
		dialog.show("Enter code", "Enter a code and redeem it for rewards.");
	}

	private void handleCode(string _code) {
		ValvorioBatch.redeemCode(_code);
	}
}
