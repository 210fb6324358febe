/*
 * Singleton dimming overlay. Initialize loads the prefab once and places it under the main UI
 * root, and Awake stores the new object in Instance. The static Show and Hide then toggle the
 * overlay and an optional button, and clicks on that button go to buttonCallBack.
 */
using UnityEngine;
using System;

public class ModalDimmer : MonoBehaviour {

	[SerializeField] private GameObject button;
	[SerializeField] private UIPanel m_panel;

	public static Action buttonCallBack;
	public static ModalDimmer Instance;
	private bool shown;

	void Awake() {
		Instance = this;
	}

	void Start() {
		// Starts hidden; only Show makes it visible, also when Show ran before this first frame.
		if (!shown){
			NGUITools.SetActive(this.gameObject, false);
		}
	}
	public static void Initialize(){
		// Show and Hide dereference Instance, so Initialize or a copy already in the scene must
		// have created it first.
		if (ModalDimmer.Instance == null){
			GameObject prefab = (GameObject) Resources.Load("ModalDimmer");
			GameObject obj = NGUITools.AddChild(MainMenu.uiRootObject, prefab);
			obj.transform.localPosition = new Vector3(0,0,-1100);
		}
	}

	public void UI_Onclick(){
		if (buttonCallBack != null){
			buttonCallBack.Invoke();
		}
	}

	public static void Show(int depth = 500, bool showButton = false){
		Instance.shown = true;
		NGUITools.SetActive(ModalDimmer.Instance.gameObject, true);
		NGUITools.SetActive(ModalDimmer.Instance.button, showButton);
		// The panel depth decides which NGUI panels draw above the dimmer; it defaults to 500.
		Instance.m_panel.depth = depth;
	}

	public static void Hide(){
		NGUITools.SetActive(ModalDimmer.Instance.gameObject, false);
		NGUITools.SetActive(ModalDimmer.Instance.button, false);
	}

}
