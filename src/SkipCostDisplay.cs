/*
 * Shows the level skip cost from LevelSkip. An amount of zero or less shows the free root;
 * otherwise the amount appears negated under the coin or energy root, and only the matching root
 * is active. The current cost is drawn in Awake and redrawn on each costUpdateEvent.
 */
using UnityEngine;

public class SkipCostDisplay : MonoBehaviour {

	[SerializeField] private UILabel coinCostLabel;
	[SerializeField] private UILabel energyCostLabel;
	[SerializeField] private GameObject freeRoot;
	[SerializeField] private GameObject coinCostRoot;
	[SerializeField] private GameObject energyCostRoot;

	private void Awake() {
		LevelSkip.costUpdateEvent -= setCost;
		LevelSkip.costUpdateEvent += setCost;
		setCost(LevelSkip.cost);
	}

	private void OnDestroy() {
		LevelSkip.costUpdateEvent -= setCost;
	}

	private void setCost(Currency _cost) {
		if (_cost.amount > 0) {
			// The coin label is written whenever the cost is positive, even for energy; only the
			// active root is visible. Example: 25 coins shows -25 under the coin root.
			coinCostLabel.text = "-" + _cost.amount.ToString();
			NGUITools.SetActive(freeRoot, false);
			
			if (_cost.currencyType == Currency.Type.Coins) {
				NGUITools.SetActive(coinCostRoot, true);
				NGUITools.SetActive(energyCostRoot, false);
			} else {
				// Any currency type other than Coins is shown as energy.
				energyCostLabel.text = "-" + _cost.amount.ToString();
				NGUITools.SetActive(coinCostRoot, false);
				NGUITools.SetActive(energyCostRoot, true);
			}
		} else {
			NGUITools.SetActive(freeRoot, true);
			NGUITools.SetActive(coinCostRoot, false);
			NGUITools.SetActive(energyCostRoot, false);
		}
	}
}
