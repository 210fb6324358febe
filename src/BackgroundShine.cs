/*
 * Moves this object to the linked ball's position, offset 0.1 along forward, and shows it; reset
 * hides it.
 */
using UnityEngine;

public class BackgroundShine : MonoBehaviour {

	public SlotMachineBall ball;

	public void show() {
		transform.position = ball.transform.position + Vector3.forward * 0.1f;
		NGUITools.SetActive(this.gameObject, true);
	}

	public void reset() {
		NGUITools.SetActive(this.gameObject, false);
	}
}
