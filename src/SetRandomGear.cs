/*
 * Dresses a model with gear assets outside the inventory. Ball wear only swaps the ball renderer's
 * material, other gear is spawned as a child of the target, and destroyAll removes spawned
 * children.
 */
using UnityEngine ;

public class SetRandomGear : MonoBehaviour 
{
	[SerializeField] Material defaultMaterial;

	[SerializeField] Renderer ballRenderer  ;
	[SerializeField] Renderer faceRenderer  ;

	[SerializeField] GameObject targetTransform ;

	public void destroyAll ()
	{
		// The index advances only past kept children, because DestroyImmediate shifts the
		// remaining children down at once.
		for(int i = 0; i < targetTransform.transform.childCount; )
		{
			Transform child = targetTransform.transform.GetChild(i);
			
			if(child.gameObject != ballRenderer.gameObject && child.gameObject != targetTransform && child.gameObject != faceRenderer.gameObject)
			{
				DestroyImmediate(child.gameObject);
			}
			else
			{
				i++;
			}
		}
	}
	
	public void setGear (GearAsset _newGear)
	{
		if(_newGear == null)
		{
			return ;
		}
		
		if(_newGear.gearType == GearCategoryType.BallWear)
		{
			ballRenderer.material = _newGear.material;
		}
		else
		{
			GameObject newItem = (GameObject)Instantiate(_newGear.gameObject);
			newItem.transform.parent = targetTransform.transform;
			// The layer is set twice; the later call leaves the item on this component's own
			// layer.
			newItem.transform.setLayerRecursive(targetTransform.layer);
			
			newItem.transform.localPosition = Vector3.zero;
			newItem.transform.localRotation = Quaternion.identity;
			newItem.transform.localScale = Vector3.one;
			newItem.transform.setLayerRecursive(gameObject.layer);

			Destroy(newItem.collider);
		}
	}
	
}
