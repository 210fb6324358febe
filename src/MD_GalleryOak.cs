/*
 * Zooms a gallery card from the point it was tapped to the centre and back, while fading a
 * backdrop sprite between two colours. Awake fills four iTween argument tables once, and Start
 * hides every card by shrinking it to near-zero size. ZoomToCard records the card index and start
 * point, and UnZoomFromCard reuses both, so it always acts on the card most recently zoomed.
 */
using UnityEngine;
using System.Collections;

public class MD_GalleryOak : MonoBehaviour {
	
	[SerializeField]GameObject[] MonsterCardPrefab;
	
	[SerializeField]UISprite BackDimmerSprite;
	[SerializeField]Color DimmerOn_Color;
	[SerializeField]Color DimmerOff_Color;
	
	Vector3 StartLocation;
	
	// Use this for initialization
	private void Awake()
	{
		// Ends at the parent's local origin and ignores Time.timeScale, so the zoom still plays
		// while the game is paused.
		ht_CardMoveCenter_Tween.Add("time", 	.5f);
        ht_CardMoveCenter_Tween.Add("position", new Vector3(0, 0, 0));
   	    ht_CardMoveCenter_Tween.Add("islocal", 	true);	
   	    ht_CardMoveCenter_Tween.Add("ignoretimescale", 	true);
		
		
		// Without "islocal" this move is in world space, matching the world position recorded by
		// ZoomToCard; the origin here is replaced on each UnZoomFromCard.
		ht_CardMoveBack_Tween.Add("time", 	.5f);
        ht_CardMoveBack_Tween.Add("position", new Vector3(0, 0, 0));
   	    ht_CardMoveBack_Tween.Add("ignoretimescale", 	true);
		
		
		ht_CardScaleUP_Tween.Add("time", 	.5f);
        ht_CardScaleUP_Tween.Add("y",  		1f);
 	    ht_CardScaleUP_Tween.Add("x", 		1f);
 	    ht_CardScaleUP_Tween.Add("ignoretimescale", 	true);
		
		// Shrinks to .001 rather than zero, the same hidden size Start and ZoomToCard use.
		ht_CardScaleDOWN_Tween.Add("time", 	.3f);
        ht_CardScaleDOWN_Tween.Add("y",  		.001f);
 	    ht_CardScaleDOWN_Tween.Add("x",  	.001f);
 	    ht_CardScaleDOWN_Tween.Add("ignoretimescale", 	true);
	}
	
	void Start ()
	{
		BackDimmerSprite.color = DimmerOff_Color;
		for(int p = 0; p < MonsterCardPrefab.Length; p++)
		{
			MonsterCardPrefab[p].transform.localScale = new Vector3(.001f, .001f, 1);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	
		Hashtable ht_CardScaleUP_Tween = new Hashtable();
	Hashtable ht_CardScaleDOWN_Tween = new Hashtable();
	
	Hashtable ht_CardMoveCenter_Tween = new Hashtable();
	Hashtable ht_CardMoveBack_Tween = new Hashtable();
	
	/// <summary>
	/// Index of the last zoomed card; it starts at 0.
	/// </summary>
	int PreviousCARD = new int();
	
	public void ZoomToCard(Vector3 FromWhere, int WhichC)
	{
		PreviousCARD = WhichC;
		StartLocation = FromWhere;
		Debug.Log("ZOOM");
		// Resetting position and scale first makes a repeated zoom start from the tapped spot at
		// hidden size.
		MonsterCardPrefab[WhichC].transform.position = FromWhere;
		MonsterCardPrefab[WhichC].transform.localScale = new Vector3(.001f, .001f, 1);
		iTween.ScaleTo(MonsterCardPrefab[WhichC], ht_CardScaleUP_Tween);
		
		iTween.MoveTo(MonsterCardPrefab[WhichC], ht_CardMoveCenter_Tween);
		
		TweenColor.Begin(BackDimmerSprite.gameObject, .3f, DimmerOn_Color);
	}
	
	
	public void UnZoomFromCard()
	{
		Debug.Log("UnZOOM");
		TweenColor.Begin(BackDimmerSprite.gameObject, .3f, DimmerOff_Color);
		
		iTween.ScaleTo(MonsterCardPrefab[PreviousCARD], ht_CardScaleDOWN_Tween);
		
		// Hashtable.Add throws on an existing key, so the previous position is removed first.
		ht_CardMoveBack_Tween.Remove("position");
		ht_CardMoveBack_Tween.Add("position", StartLocation);
		iTween.MoveTo(MonsterCardPrefab[PreviousCARD], ht_CardMoveBack_Tween);
	}
	
	
	
}
