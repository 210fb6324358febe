/*
 * Shows one monster card at a time by growing it from a given position to the center while tinting
 * a backdrop sprite, then shrinking it back. ZoomToCard saves the card index and start point in
 * fields that UnZoomFromCard reads later, so a zoom must come before an unzoom. Awake builds the
 * tween settings once and both calls reuse them. Start hides every card by shrinking it to
 * near-zero scale.
 */
using UnityEngine;
using System.Collections;

public class MD_GalleryDemo : MonoBehaviour {

	//monに出現するモンスターを差し出す
    [SerializeField]
    private GameObject[] MonsterCardPrefab;

    [SerializeField]
    private UISprite BackDimmerSprite;
    [SerializeField]
    private Color DimmerOn_Color;
    [SerializeField]
    private Color DimmerOff_Color;
    

    private Vector3 StartLocation;
    /// <summary>
    /// Index into MonsterCardPrefab of the card last zoomed; UnZoomFromCard animates this card, and
    /// it is 0 before any zoom.
    /// </summary>
    private int PreviousCARD;

    private Hashtable ht_CardScaleUP_Tween = new Hashtable();
    private Hashtable ht_CardScaleDOWN_Tween = new Hashtable();
    private Hashtable ht_CardMoveCenter_Tween = new Hashtable();
    private Hashtable ht_CardMoveBack_Tween = new Hashtable();
	void Awake()
	{
        // "islocal" makes the center target relative to the card's parent, while the move-back
        // tween leaves it out so StartLocation is read in world space, matching the world position
        // set in ZoomToCard.
        ht_CardMoveCenter_Tween.Add("time", 0.5f);
        ht_CardMoveCenter_Tween.Add("position", new Vector3(0, 0, 0));
        ht_CardMoveCenter_Tween.Add("islocal", true);
        ht_CardMoveCenter_Tween.Add("ignoretimescale", true);

        ht_CardMoveBack_Tween.Add("time", 0.5f);
        ht_CardMoveBack_Tween.Add("position", new Vector3(0, 0, 0));
        ht_CardMoveBack_Tween.Add("ignoretimescale", true);

        ht_CardScaleUP_Tween.Add("time", 0.5f);
        ht_CardScaleUP_Tween.Add("y", 1f);
        ht_CardScaleUP_Tween.Add("x", 1f);
        ht_CardScaleUP_Tween.Add("ignoretimescale", true);

        ht_CardScaleDOWN_Tween.Add("time", 0.3f);
        // Shrinks to the same 0.001 size that Start and ZoomToCard use for a hidden card.
        ht_CardScaleDOWN_Tween.Add("y", 0.001f);
        ht_CardScaleDOWN_Tween.Add("x", 0.001f);
        ht_CardScaleDOWN_Tween.Add("ignoretimescale", true);
	}
	void Start () {
        BackDimmerSprite.color = DimmerOff_Color;
        for (int i = 0; i < MonsterCardPrefab.Length; i++)
            MonsterCardPrefab[i].transform.localScale = new Vector3(0.001f, 0.001f, 1f);

	}
	
	// Update is called once per frame
	void Update () {
	}

    public void ZoomToCard(Vector3 FromWhere, int WhichC)
    {
        PreviousCARD = WhichC;
        StartLocation = FromWhere;
        Debug.Log("ZOOM");
        // Moving the card to the world point first makes it grow out of that spot.
        MonsterCardPrefab[WhichC].transform.position = FromWhere;

        MonsterCardPrefab[WhichC].transform.localScale = new Vector3(0.001f, 0.001f, 1f);
        iTween.ScaleTo(MonsterCardPrefab[WhichC], ht_CardScaleUP_Tween);
        iTween.MoveTo(MonsterCardPrefab[WhichC], ht_CardMoveCenter_Tween);
        TweenColor.Begin(BackDimmerSprite.gameObject, 0.3f, DimmerOn_Color);
    }
    public void UnZoomFromCard()
    {
        Debug.Log("UnZOOM");
        TweenColor.Begin(BackDimmerSprite.gameObject, 0.3f, DimmerOff_Color);
        iTween.ScaleTo(MonsterCardPrefab[PreviousCARD], ht_CardScaleDOWN_Tween);
        // Hashtable.Add throws on an existing key, so the old position is removed before the saved
        // start point is added.
        ht_CardMoveBack_Tween.Remove("position");
        ht_CardMoveBack_Tween.Add("position", StartLocation);
        iTween.MoveTo(MonsterCardPrefab[PreviousCARD], ht_CardMoveBack_Tween);
    }
}
