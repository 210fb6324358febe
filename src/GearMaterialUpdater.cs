/*
 * Shows the material of one gear category's current item on a renderer. It waits for the gear
 * inventory to finish loading, picks the category by categoryType and applies the selected item at
 * once. After that it follows the category's selection event, taking either the equipped item or
 * the browsed one, depending on options.
 */
using UnityEngine;

public class GearMaterialUpdater : MonoBehaviour 
{
	[SerializeField] GearCategoryType categoryType;
	
	[SerializeField] Renderer targetRenderer;
	
	GearCategory category;
	
	GearAsset currentAsset;
	
	Material currentMaterial;
	
	public GearModelUpdater.Options options = GearModelUpdater.Options.DisplayEquippedItem;
	
	void OnEnable()
	{
		// Until the inventory has loaded, waits for its init event; removing first keeps the handler
		// from being added twice across enable cycles.
		if(!GearInventory.isInitialized)
		{
			GearInventory.initializationCompleteEvent -= initialize;
			GearInventory.initializationCompleteEvent += initialize;
		}
		else
		{
			initialize();
		}
	}
	
	void OnDestroy()
	{
		GearInventory.initializationCompleteEvent -= initialize;
		
		if(category != null)
		{
			category.selectionUpdatedEvent -= onNewItemSelected;
		}
	}
	
	void initialize()
	{
		// Unsubscribes itself so that a later init event cannot run initialize a second time.
		GearInventory.initializationCompleteEvent -= initialize;
		
		switch(categoryType)
		{
		case GearCategoryType.HeadWear :
			category = GearInventory.Instance.head;
			break;
		case GearCategoryType.FaceWear :
			category = GearInventory.Instance.face;
			break;
		case GearCategoryType.BallWear :
			category = GearInventory.Instance.ball;
			break;
		}
		
		currentAsset = category.currentSelected;
		setItem(currentAsset);
		
		// Removing before adding keeps exactly one subscription when initialize runs again after a
		// re-enable.
		category.selectionUpdatedEvent -= onNewItemSelected;
		category.selectionUpdatedEvent += onNewItemSelected;
	}
	
	void onNewItemSelected()
	{
		if(options == GearModelUpdater.Options.DisplayEquippedItem)
		{
			currentAsset = category.currentSelected;
		}
		else
		{
			currentAsset = category.currentViewed;
		}
		
		setItem(currentAsset);
	}
	
	void setItem(GearAsset _gearPrefab)
	{
		// A null asset leaves the previous material on the renderer.
		if(_gearPrefab == null)
		{
			return; // do nothing
		}
		
		currentMaterial = _gearPrefab.material;
		targetRenderer.material = currentMaterial;
	}
}
