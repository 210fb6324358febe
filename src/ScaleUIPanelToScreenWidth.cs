/*
 * One frame after enabling, resizes the panel's clip rectangle to the window width, keeping its
 * clip offset and view height.
 */
using UnityEngine;
using System.Collections;

public class ScaleUIPanelToScreenWidth : MonoBehaviour {

	public UIPanel myPanel;
	
	void Reset() {
        myPanel = GetComponent<UIPanel>();
    }	
	
	void Start() {
		OnEnable();
	}

    void OnEnable() {
		// Start also calls OnEnable, so stopping first leaves only one pending resize.
		StopAllCoroutines();
	
		StartCoroutine(updateSize());
    }
	
	IEnumerator updateSize() {
		yield return null;
	 	myPanel.SetRect(myPanel.clipOffset.x, myPanel.clipOffset.y, myPanel.GetWindowSize().x, myPanel.GetViewSize().y);
	}
	
}
