/*
 * Tints a tile cyan in the paid version and animates its texture while it renders; other versions
 * get grey and no animation.
 */
using UnityEngine;

public class OnRenderTile : MonoBehaviour {

	public static Color EnabledC = new Color(0,1,1);
	public static Color disabledC = Color.gray;
	
	void Awake()
	{
		if(GameVersion.type == GameVersion.Type.Paid)
		renderer.material.SetColor("_Color",EnabledC);
		else
		{
			// Destroy runs at the end of the frame, so the tint below is still applied, but no
			// later render callback animates the tile.
			Destroy(this);
			renderer.material.SetColor("_Color",disabledC);
		}
	}
	
	void OnWillRenderObject()
	{
		//automate until better solution is found
		renderer.material.SetTextureOffset("_MainTex",new Vector2(Time.time % 1,0));
		
		// Scale swings between 0.5 and 1.5 on each axis, once every π seconds, while the offset
		// scrolls once per second.
		float xa = Mathf.Cos(Time.time*2) * 0.5f + 1;
		float ya = Mathf.Sin(Time.time*2) * 0.5f + 1;
		
		renderer.material.SetTextureScale("_MainTex",new Vector2(xa,ya));
	}
}
