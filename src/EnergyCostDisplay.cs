/*
 * Shows an energy cost as a negative number under one root, or shows the plain root when there is
 * no cost. When the version changes to paid, the plain root is forced on.
 */
using UnityEngine;

public class EnergyCostDisplay : MonoBehaviour {

	[SerializeField] UILabel costLabel;
	[SerializeField] GameObject plainRoot;
	[SerializeField] GameObject withCostRoot;
	
	void Awake() {
		GameVersion.versionChangedEvent -= checkVersion;
		GameVersion.versionChangedEvent += checkVersion;
	}
	
	void OnDestroy() {
		GameVersion.versionChangedEvent -= checkVersion;
	}
	
	void checkVersion() {
		if (GameVersion.type == GameVersion.Type.Paid) {
			hide();
		}
	}
	
	public void setCost(int _cost) {
		// A cost of zero or less shows the plain root. A cost of 3 shows "-3".
		if (_cost > 0) {
			costLabel.text = "-"+_cost.ToString();
			NGUITools.SetActive(plainRoot, false);
			NGUITools.SetActive(withCostRoot, true);
		} else {
			NGUITools.SetActive(plainRoot, true);
			NGUITools.SetActive(withCostRoot, false);
		}
	}

	void hide() {
		NGUITools.SetActive(plainRoot, true);
		NGUITools.SetActive(withCostRoot, false);
	}
}
