/*
 * On a hit, pulses an overlay sprite's colour along a configured curve and asks GalleryScript to
 * zoom card WhichCARD in from this object's world position.
 */
using UnityEngine;

public class MD_GalleryObject : MonoBehaviour {

	[SerializeField]MD_GalleryDemo GalleryScript;
	
	[SerializeField]UISprite MyMonsterOverlay_Sprite;
	[SerializeField]Color SpriteOff_Color;
	[SerializeField]Color SpriteOn_Color;
	
	[SerializeField]AnimationCurve PunchACurve;
	
    private TweenColor ColorTweenGoesHere;
	
	/// <summary>
	/// Card index sent with every hit.
	/// </summary>
	public int WhichCARD = new int();
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void IvbeenHit()
	{
	ColorTweenGoesHere = TweenColor.Begin(MyMonsterOverlay_Sprite.gameObject, .6f, SpriteOn_Color);
			ColorTweenGoesHere.animationCurve = PunchACurve;
		GalleryScript.ZoomToCard(gameObject.transform.position, WhichCARD);
	}
	
}
