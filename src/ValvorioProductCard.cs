using System;
using UnityEngine;

/// <summary>
/// Base of the store cards that sell a product; the store listens to requestPurchaseEvent and
/// starts the billing for the card's product.
/// </summary>
public class ValvorioProductCard : MonoBehaviour
{
	public static event Action<ValvorioProduct> requestPurchaseEvent;

	/// <summary>
	/// Set by the card's create after the prefab is added, so it is not copied with the prefab.
	/// </summary>
	[NonSerialized]
	public ValvorioProduct product;

	/// <summary>
	/// A card without a product requests nothing.
	/// </summary>
	protected void requestPurchase()
	{
		if (product == null)
		{
			return;
		}

		if (requestPurchaseEvent != null)
		{
			requestPurchaseEvent(product);
		}
	}
}
