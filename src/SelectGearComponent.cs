/*
 * Editor-usable helper that passes its three chosen assets to the sibling SetRandomGear, or has it
 * clear them, through context-menu commands.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SelectGearComponent : MonoBehaviour 
{
	public GearAsset head ;
	public GearAsset face ;
	public GearAsset ball ;
	[SerializeField] SetRandomGear gearSetter;

	void OnEnable ()
	{
		gearSetter = GetComponent<SetRandomGear>() ;	
	}

	[ContextMenu("Set this GearAsset")]
	public void set ()
	{
		gearSetter.setGear(head) ; 
		gearSetter.setGear(face) ; 
		gearSetter.setGear(ball) ; 
	}
	
	[ContextMenu("Destroy all")]
	public void destroyAll ()
	{
		gearSetter.destroyAll() ; 
	}
}
