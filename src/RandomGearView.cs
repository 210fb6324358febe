/*
 * Popup that picks a random body, face and head item on Start, applies each to gearSet and lists
 * their names. It also shows the minutes left in the hourly special. After four seconds it calls
 * onContinueAction and destroys itself. show instantiates it under the main UI root from the
 * RandomGear resource, loading the prefab only once.
 */
using System;
using UnityEngine;

public class RandomGearView : MonoBehaviour {

	[SerializeField] private UILabel headwear;
	[SerializeField] private UILabel facewear;
	[SerializeField] private UILabel bodywear;
	[SerializeField] private UILabel timeleft;
	[SerializeField] private TextGradientFlash textFlash;
	[SerializeField] private SetRandomGear gearSet;

	public static Action	onContinueAction;
	private static GameObject prefab;

	public Color mins30;
	public Color mins15;
	public Color mins5;

	private float lifeTime = 4.0f;

	void Start() {
		GearAsset asset = GetRandomGear.getRandomBodyWear ();
		gearSet.setGear (asset);
		bodywear.text = asset.getSafeDisplayName ();

		asset = GetRandomGear.getRandomFaceWear ();
		gearSet.setGear (asset);
		facewear.text = asset.getSafeDisplayName ();

		asset = GetRandomGear.getRandomHeadWear ();
		gearSet.setGear (asset);
		headwear.text = asset.getSafeDisplayName ();

		constructString ();
		// hide is called by name after lifeTime seconds.
		Invoke ("hide", lifeTime);
	}

	private void constructString() {
		int minutesleft = GetRandomGear.timeLeft ().Minutes;
		string time = minutesleft.ToString ();

		timeleft.text = "Special of Hour - Ends in " + time +" min";

		// Color bands: above 15 minutes uses mins30, 6 to 15 uses mins15, and 5 or fewer uses
		// mins5 with a flashing gradient. For example, 12 minutes gives mins15.
		if (minutesleft > 15) {
			timeleft.color = mins30;
		} else if (minutesleft > 5) {
			timeleft.color = mins15;
		} else {
			timeleft.color = mins5;
			textFlash.show (true);
		}
	}

	public void hide() {
		onContinueAction.Invoke ();
		Destroy (gameObject);
	}

	public static void show() {
		if (prefab == null) {
			prefab = (GameObject)Resources.Load("RandomGear");
		}
		NGUITools.AddChild(MainMenu.uiRootObject, prefab);
	}
}
