/*
 * Builds a store card for one coin pack and fills in its price and coin labels. The prefab is
 * loaded from Resources on first use. Each card gets a preferred sorting value from its pack size.
 * Pressing the card calls the base class's requestPurchase for the stored product.
 */
using System;
using UnityEngine;

public class CoinPackCard : ValvorioProductCard
{
    [SerializeField]
    private UILabel priceLabel;
    [SerializeField]
    private UILabel valueLabel;
    [SerializeField]
    private GameObject visual1;
    [SerializeField]
    private GameObject visual2;
    [SerializeField]
    private GameObject visual3;

    private static GameObject prefab;




    public static event Action<ValvorioProduct> requestPurchaseEvent;

    public static CoinPackCard create(ValvorioProduct.CoinPack _pack, GameObject _parent)
    {
        if (prefab == null)
        {
            // Loaded on first use and cached in the static field for every later card.
            prefab = Resources.Load<GameObject>("CoinPackCard");
        }
        var obj = NGUITools.AddChild(_parent, prefab);
        var card = obj.GetComponent<CoinPackCard>();
        card.product = _pack;
        card.priceLabel.text = _pack.userDisplayablePrice;
        card.valueLabel.text = _pack.coinAmount.ToString();

        var preferred = obj.GetComponent<PreferredSortingPosition>();
        // Pack 1 gets 3, pack 2 gets 2 and pack 3 gets 1; any other amount keeps the prefab's
        // value.
        if (_pack.coinAmount == ValvorioProduct.CoinPack.VALUE_PACK1)
            preferred.valueInt = 3;
        if (_pack.coinAmount == ValvorioProduct.CoinPack.VALUE_PACK2)
            preferred.valueInt = 2;
        if (_pack.coinAmount == ValvorioProduct.CoinPack.VALUE_PACK3)
            preferred.valueInt = 1;

        return card;
    }

    public void UI_pressed()
    {
        this.requestPurchase();
    }
}
