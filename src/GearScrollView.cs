/*
 * Drives a scrolling list of gear cards for one category at a time. show swaps from the paper-doll
 * view to the list and rebuilds the cards only when the category changes. When scrolling stops,
 * the centered card is recorded and announced through cardFocusedEvent. hide switches back and
 * makes the centered card's item the category's selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GearScrollView : MonoBehaviour 
{
	[SerializeField] UIScrollView scrollView;
	
	[SerializeField] UICenterOnChild scrollCenter;
	
	[SerializeField] UIGrid cardGrid;
	[SerializeField] GameObject cardParent;
	
	[SerializeField] GameObject gearListRoot;
	[SerializeField] GameObject paperDollRoot;
	
	GameObject cardPrefab;
	
	GearCategory currentCategory;
	
	List<GearAsset> gearInDisplayOrder;
	
	GearCard centeredCard;
	
	public static event Action<GearCard> cardFocusedEvent;
	
	public void loadCards ()
	{
		// The previous category's cards go first.
		foreach(Transform oldCard in cardParent.transform)
		{
			// Destroy is deferred to the end of the frame, so the old cards still exist while the
			// new ones are created.
			Destroy(oldCard.gameObject);
		}
		centeredCard = null;
		
		int totalItems = currentCategory.gear.Count;
		
		gearInDisplayOrder = new List<GearAsset>(totalItems);
		
		// Unlocked items come first, then locked ones. The loop below assumes these two lists
		// together hold gear.Count items.
		gearInDisplayOrder.AddRange(currentCategory.unlocked);
		gearInDisplayOrder.AddRange(currentCategory.locked);
		
		GearAsset asset;
		GearCard card;
		
		for(int i = 0; i < totalItems ; i++)
		{
			asset = gearInDisplayOrder[i];
			
			card = GearCard.create(asset,cardParent);
		}
		
		centerOnSelectedItem();
	}
	
	
	void centerOnSelectedItem ()
	{
	}
	
	void onScrollMovementStop()
	{
		GameObject centeredGameObject = scrollCenter.centeredObject;
		
		if(centeredGameObject != null)
		{
			centeredCard = centeredGameObject.GetComponent<GearCard>();
			
			if(cardFocusedEvent != null)
			{
				cardFocusedEvent(centeredCard);
			}
		}
		else
		{
			centeredCard = null;
		}
	}
	
	
	public void UI_selectHead ()
	{
		show(GearInventory.Instance.head);
	}
	
	public void UI_selectFace ()
	{
		show(GearInventory.Instance.face);
	}
	
	public void UI_selectBall ()
	{
		show(GearInventory.Instance.ball);
	}
	
	public void show (GearCategory _category)
	{
		// Removing before adding keeps a single handler however often show is called.
		scrollView.onStoppedMoving -= onScrollMovementStop;
		scrollView.onStoppedMoving += onScrollMovementStop;
		
		if(currentCategory == _category)
		{
		}
		else
		{
			currentCategory = _category;
			loadCards();
		}
		
		NGUITools.SetActive(paperDollRoot,false);
		NGUITools.SetActive(gearListRoot,true);
	}
	
	public void hide ()
	{
		NGUITools.SetActive(gearListRoot,false);
		NGUITools.SetActive(paperDollRoot,true);
		
		// With no card centered the selection stays as it was.
		if(centeredCard != null)
		{
			currentCategory.setAsSelected(centeredCard.item);
		}
	}
	
}
