/*
 * Shows the current star balance in a label, refreshing it whenever StarWallet raises
 * amountChangedEvent.
 */
using UnityEngine;

public class StarDisplayUI : MonoBehaviour {
	
	[SerializeField]
	UILabel countLabel;

	void Awake()
	{
		updateLabel();
		// Removing before adding keeps the handler from being subscribed twice.
		StarWallet.amountChangedEvent -= updateLabel;
		StarWallet.amountChangedEvent += updateLabel;
	}
	
	void OnDestroy()
	{
		StarWallet.amountChangedEvent -= updateLabel;
	}
	
	void updateLabel()
	{
		if(countLabel==null)
			return;
		countLabel.text = StarWallet.currentAvailable.ToString();
	}
}
