/*
 * Gives a cube one of the three blinking deco materials. The enum values 0–2 line up with array
 * indices: material 0 blinks on beat and backbeat, 1 on backbeat, 2 on beat. If the game isn't
 * initialized, the material stays as it is.
 */
using UnityEngine;

public class DecorationCube : MonoBehaviour {

	public enum DecoMaterialType
	{
		BeatAndBackBeat,
		BackBeat,
		Beat,
		Random
	}
	
	public DecoMaterialType type = DecoMaterialType.Random;
	
	void Awake ()
	{
		if(!Game.initialized)
		return;
		
		if(type == DecoMaterialType.Random)
		renderer.material = DecoMaterialUpdate.getRandomDeco();
		else
		{
			renderer.material = DecoMaterialUpdate.decoMaterials[(int)type];
		}
	}
}
