/*
 * Shows a live copy of one gear category's current item model under a target transform. Like the
 * material updater, it waits for the inventory, binds to the head, face or ball category and
 * follows selection changes. setItem replaces the shown copy each time. Head wear also listens for
 * the runner's collider event and makes the worn hat physical outside the menu.
 */
using UnityEngine ;

public class GearModelUpdater : MonoBehaviour
{
	[SerializeField] Transform  targetTransform ;

	public GearCategoryType categoryType ;
	GearCategory category ;

	public GameObject modelInstance {private set ; get ;}

	GearAsset currentAsset ;

	/// <summary>
	/// DisplayEquippedItem shows the category's selected item; DisplayBrowsedSet shows the item
	/// currently being viewed.
	/// </summary>
	public enum Options {
		DisplayEquippedItem,
		DisplayBrowsedSet
	}
	public Options options = Options.DisplayEquippedItem ;

	[SerializeField] bool isInMenu = false;
	
	void OnEnable ()
	{
		if (!GearInventory.isInitialized)
		{
			GearInventory.initializationCompleteEvent -= initialize ;
			GearInventory.initializationCompleteEvent += initialize ;
		}
		else
		{
			initialize () ;
		}
	}

	void OnDestroy ()
	{
		GearInventory.initializationCompleteEvent -= initialize ;
		RunnerPlayer.setHatColliderNowEvent -= setHeadWearCollider ;
		if (category != null)
		{
			category.selectionUpdatedEvent -= onNewItemSelected ;
		}
	}

	void initialize ()
	{
		GearInventory.initializationCompleteEvent -= initialize ;

		switch (categoryType)
		{
			case GearCategoryType.HeadWear :
				// Only head wear subscribes to the collider event, and OnDestroy always
				// unsubscribes it, which is harmless for other types.
				RunnerPlayer.setHatColliderNowEvent -= setHeadWearCollider ;
				RunnerPlayer.setHatColliderNowEvent += setHeadWearCollider ;
				category = GearInventory.Instance.head ;
				break ;

			case GearCategoryType.FaceWear :
				category = GearInventory.Instance.face ;
				break ;

			case GearCategoryType.BallWear :
				category = GearInventory.Instance.ball ;
				break ;
		}

		currentAsset = category.currentSelected ;
		setItem(currentAsset) ;

		category.selectionUpdatedEvent -= onNewItemSelected ;
		category.selectionUpdatedEvent += onNewItemSelected ;
	}

	void onNewItemSelected ()
	{
		if (options == Options.DisplayEquippedItem)
		{
			currentAsset = category.currentSelected ;
		}
		else
		{
			currentAsset = category.currentViewed ;
		}

		setItem (currentAsset) ;
	}

	void setHeadWearCollider()
	{
		// In the menu the hat stays without a collider or rigidbody.
		if(!isInMenu)
		{
			if(modelInstance != null)
			{
				modelInstance.AddComponent<BoxCollider>();
				Rigidbody rig = modelInstance.GetComponent<Rigidbody>();
				if(rig == null)
				{
					rig = modelInstance.AddComponent<Rigidbody>();
				}
				// Kinematic, so the added rigidbody is not moved by physics but its collider still
				// takes part in collisions.
				rig.isKinematic = true;
				targetTransform.setLayerRecursive(21);
			}
		}
	}

	void setItem (GearAsset _gearPrefab)
	{
		// The old copy is removed first, so a null asset clears the slot, unlike
		// GearMaterialUpdater, which keeps the old material.
		if (modelInstance != null)
		{
			Destroy(modelInstance.gameObject) ;
			modelInstance = null ;
		}

		if (_gearPrefab == null)
		{
			return ;  // do nothing
		}

		modelInstance =  (GameObject) Instantiate (_gearPrefab.gameObject) ;

		// Parenting keeps the world pose, so the local rotation, scale and position are reset
		// afterwards to place the copy exactly at the target.
		modelInstance.transform.parent = targetTransform ;

		modelInstance.transform.localRotation = Quaternion.identity ;
		modelInstance.transform.localScale = Vector3.one ;
		modelInstance.transform.localPosition = Vector3.zero ;

		// Copies the target's layer onto the whole model, so it renders with whatever cameras draw
		// that layer.
		modelInstance.transform.setLayerRecursive (targetTransform.gameObject.layer) ;

		modelInstance.AddComponent<ExplodablePart>();
	}
}
