using UnityEngine;

/// <summary>
/// Store card for the full-version unlock; pressing it requests the purchase like a coin pack.
/// </summary>
public class UnlockFeatureCard : ValvorioProductCard
{
	[SerializeField]
	private UILabel priceLabel;

	/// <summary>
	/// Loaded once and shared by every card.
	/// </summary>
	private static GameObject prefab;

	/// <summary>
	/// The card's place in the store grid comes from the PreferredSortingPosition on the prefab.
	/// </summary>
	public static UnlockFeatureCard create(ValvorioProduct.UnlockPack _pack, GameObject _parent)
	{
		if (prefab == null)
		{
			prefab = Resources.Load<GameObject>("UnlockFeatureCard");
		}
		GameObject obj = NGUITools.AddChild(_parent, prefab);
		UnlockFeatureCard card = obj.GetComponent<UnlockFeatureCard>();
		card.product = _pack;
		card.priceLabel.text = _pack.userDisplayablePrice;

		return card;
	}

	public void UI_pressed()
	{
		this.requestPurchase();
	}
}
