/*
 * Exposes enable and disable methods that set this object's active state through NGUITools.
 */
using UnityEngine;

public class DisableOnCall : MonoBehaviour {

	public void enable() {
		NGUITools.SetActive(gameObject, true);
	}
	
	public void disable() {
		NGUITools.SetActive(gameObject, false);
	}
	
}
