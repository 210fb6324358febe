using UnityEngine;

/// <summary>
/// Very simple script that enables or disables objects on click.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// A null target makes the click a no-op. The same state is set on every click; it does not
		// toggle.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
