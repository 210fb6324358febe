/*
 * On Start, moves this object under targetParent's parent, making it a sibling of targetParent,
 * then removes this component.
 */
using UnityEngine;

public class ReparentTarget : MonoBehaviour {

	[SerializeField] private Transform targetParent;

	void Start() {
		transform.parent = targetParent.parent;
		targetParent = null;
		Destroy(this);
	}
}
