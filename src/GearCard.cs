/*
 * A UI card for one GearAsset. create loads the card prefab from Resources on first use, adds a
 * copy under the given parent with NGUITools, places the asset's object in itemHolder and
 * subscribes the card to scroll-view focus broadcasts. Pressing a card that is not selected raises
 * the static itemSelectedEvent with its asset.
 */
using UnityEngine;
using System;

public class GearCard : MonoBehaviour
{
    /// <summary>
    /// Static cache shared by every card, so the prefab is loaded only once.
    /// </summary>
    static GameObject cardPrefab;
	
	[SerializeField]
	GameObject itemHolder;
	
	public GearAsset item;

	public bool isInFocus;
	public bool isSelected;

    public static event Action<GearAsset> itemSelectedEvent;

	public static GearCard create(GearAsset _item, GameObject _uiParent)
	{
        if (cardPrefab == null)
        {
            cardPrefab = Resources.Load<GameObject>("GearCard");
        }

        var cardGameObject = NGUITools.AddChild(_uiParent, cardPrefab);
		var gearCard = cardGameObject.GetComponent<GearCard>();
		gearCard.item = _item;

		NGUITools.AddChild(gearCard.itemHolder, _item.gameObject);
		gearCard.checkAvailability();
		
		// Removing before adding keeps one subscription per card; OnDestroy removes it again so
		// destroyed cards receive no broadcasts.
		GearScrollView.cardFocusedEvent -= gearCard.onNewFocus;
		GearScrollView.cardFocusedEvent += gearCard.onNewFocus;
		
		return gearCard;
	}
	
	void OnDestroy()
	{
		GearScrollView.cardFocusedEvent -= onNewFocus;
	}
	
	/// <summary>
	/// Every card receives each broadcast: the focused card sets its flag and every other card
	/// clears its own.
	/// </summary>
	void onNewFocus(GearCard _card)
	{
		if (_card == this)
		{
			isInFocus = true;
		}
		else if (isInFocus)
		{
			isInFocus = false;
		}
	}
	
	void onNewSelection(GearAsset _selected)
	{
		if (_selected == item)
		{
			isSelected = true;
		}
		else if (isSelected)
		{
			isSelected = false;
		}
	}
	
	void checkAvailability()
	{
		if (item.isUnlocked) 
		{
			// no use as of current gear logic
		}
	}
	
	/*
	 * UI-callback.
	 */
	public void UI_onPress()
	{
		if(!isSelected && itemSelectedEvent != null)
		{
			itemSelectedEvent(item);
		}
	}
}
