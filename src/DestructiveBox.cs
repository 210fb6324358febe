/*
 * On any trigger entry, dispatches a hit through Part with this box's multiplier, spawns yellow
 * particles facing up and destroys the box.
 */
using UnityEngine;

public class DestructiveBox : MonoBehaviour {
	
	[SerializeField]
	private float multiplier;
	
	void OnTriggerEnter(Collider _c)
	{
		Part.dispathTriggerColliderEventEvent(_c,multiplier,null);
		
		DeathParticlesSingleColor.execute(transform.position,Quaternion.LookRotation(Vector3.up),Color.yellow);
		
		Destroy(gameObject);
	}
}
