/*
 * Connects the Unibill billing library to the game's own products. Awake starts the biller or
 * reuses one that is already running. Once it reports ready, onBillerReady hooks up purchase,
 * failure and restore handlers and UI request events. It then turns each purchasable item into a
 * CoinPack or UnlockPack with parseProduct, stores them in the static productsAvailable list and
 * raises productsReadyEvent. Purchases and restores are matched back to a listed product, whose
 * completePurchase grants coins or the paid game version.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;


public abstract class ValvorioProduct
{
    public string productID;
    public string userDisplayablePrice;
    public abstract void completePurchase(bool _displayDialog = true);

    /// <summary>
    /// True only for a non-null UnlockPack whose ID contains "unlock"; null entries in
    /// productsAvailable are rejected here.
    /// </summary>
    public static bool isDeluxeUnlock(ValvorioProduct _product)
    {
        if (_product != null && _product is ValvorioProduct.UnlockPack && _product.productID.Contains(ValvorioProduct.UnlockPack.IDENTIFIER_UNLIMITED_UNLOCK))
            return true;
        return false;
    }

    public class CoinPack : ValvorioProduct
    {
        /// <summary>
        /// Coin counts for the pack tiers 1, 2 and 3, which parseProduct reads from the digits
        /// after "coinpack." in a product ID.
        /// </summary>
        public const int VALUE_PACK1 = 125;
        public const int VALUE_PACK2 = 275;
        public const int VALUE_PACK3 = 3200;
        public const string IDENTIFIER = "coinpack.";

        public int coinAmount;
        public override void completePurchase(bool _displayDialog = true)
        {
            StarWallet.currentAvailable += coinAmount;
            TempAudioController.playEffect(TempAudioController.effectAudio.coin);
            if (_displayDialog)
            {
                ValvorioDialogNote _note = new ValvorioDialogNote("UI-Icon-Check");
                _note.show("Coin pack", coinAmount + " coins received!");
            }
        }
    }

    public class UnlockPack : ValvorioProduct
    {
        public enum Feature { UnlimitedPlay };
        public const string IDENTIFIER_UNLIMITED_UNLOCK = "unlock";
        public Feature featureToUnlock;

        public override void completePurchase(bool _displayDialog = true)
        {
            unlock(featureToUnlock);
            TempAudioController.playEffect(TempAudioController.effectAudio.coin);
            if (_displayDialog)
            {
                ValvorioDialogNote _note = new ValvorioDialogNote("UI-Icon-Check");
                _note.show("Unlocked!", "Unlimited play, no energy limits!");
            }
        }

        public void unlock(Feature _feature)
        {
            switch (_feature)
            {
                case Feature.UnlimitedPlay:
                    // Unlimited play is granted by switching the game version to Paid, which
                    // onRestoreTransactionsCompleted later checks to avoid granting it twice.
                    GameVersion.debugSetVersion(GameVersion.Type.Paid);
                    break;
            }
        }
    }
}

public class ValvorioUnibillStore : MonoBehaviour
{
    public static event System.Action productsReadyEvent;
    /// <summary>
    /// Rebuilt on each Awake and filled in onBillerReady; it can hold null entries for items that
    /// parseProduct could not map.
    /// </summary>
    public static List<ValvorioProduct> productsAvailable;

    public static ValvorioProduct getUnlockProduct()
    {
        if (productsAvailable == null)
            return null;
        if (productsAvailable.Count == 0)
            return null;

        return productsAvailable.Find(ValvorioProduct.isDeluxeUnlock);
    }

    public void Awake()
    {
        // Created before any biller callback, so lookups see an empty list rather than null while
        // the store is still starting.
        productsAvailable = new List<ValvorioProduct>();
        if (Unibiller.Initialised)
            onBillerReady(default(UnibillState));
        else
        {
            // Removing before adding keeps the handler from being registered twice if Awake runs
            // again.
            Unibiller.onBillerReady -= onBillerReady;
            Unibiller.onBillerReady += onBillerReady;
            Unibiller.Initialise();
        }
        ValvorioBatch.initialize();
    }

    public void OnDestroy()
    {
        Unibiller.onBillerReady -= onBillerReady;
        Unibiller.onPurchaseCompleteEvent -= onPurchaseSuccessful;
    }


    void onBillerReady(UnibillState _state)
    {
        // A one-shot handler: it unsubscribes itself so a later ready notification does not parse
        // products again.
        Unibiller.onBillerReady -= onBillerReady;
        if (_state == UnibillState.UNIBILL_CANCELLED || _state == UnibillState.UNIBILL_ERROR)
        {
            UnibillError[] errors = Unibiller.Errors;
            if (errors != null)
            {
                foreach (UnibillError _e in Unibiller.Errors)
                {
                    Debug.Log(_e.ToString());
                }
            }
        }
        // A cancelled biller still gets handlers and products, after its errors have been logged
        // above.
        if (_state == UnibillState.UNIBILL_INITIALISED || _state == UnibillState.UNIBILL_CANCELLED)
        {
            Unibiller.onPurchaseCompleteEvent -= onPurchaseSuccessful;
            Unibiller.onPurchaseCompleteEvent += onPurchaseSuccessful;

            Unibiller.onPurchaseFailed -= onPurchaseFailed;
            Unibiller.onPurchaseFailed += onPurchaseFailed;


            ValvorioProductCard.requestPurchaseEvent -= startPurchase;
            ValvorioProductCard.requestPurchaseEvent += startPurchase;

            Unibiller.onTransactionsRestored -= onRestoreTransactionsCompleted;
            Unibiller.onTransactionsRestored += onRestoreTransactionsCompleted;

            RestorePurchasesCard.requestRestoreEvent -= restoreTransactions;
            RestorePurchasesCard.requestRestoreEvent += restoreTransactions;

            PurchasableItem[] _productsAvailable = Unibiller.AllPurchasableItems;
            Debug.Log("Platform: " + Unibiller.BillingPlatform);
            // Walks backwards, so productsAvailable ends up in the reverse of the biller's order.
            for (int i = _productsAvailable.Length-1; i > -1; --i)
            {
                PurchasableItem _item = _productsAvailable[i];
                if (_item.AvailableToPurchase)
                {
                    ValvorioProduct _product = parseProduct(_item);
                    productsAvailable.Add(_product);
                }
                else
                {
                    Debug.Log(_item.Id + " not available");
                }
            }
            if (productsReadyEvent != null)
                productsReadyEvent();
        }
    }

    ValvorioProduct parseProduct(PurchasableItem _item)
    {
        if(string.IsNullOrEmpty(_item.Id))
                return null;
        // Builds a price such as "USD 1.99" from the ISO code and the local price with two
        // decimals.
        string _priceDisplayNoSymbol = string.Format("{0} {1:0.00}", _item.isoCurrencySymbol, _item.priceInLocalCurrency);

        // Strips every character that is not a letter, digit, separator, comma or period, so
        // either decimal separator survives.
        _priceDisplayNoSymbol = Regex.Replace(_priceDisplayNoSymbol, @"[^\p{L}\p{N}\p{Z},.]", string.Empty);

        if (_item.Id.Contains(ValvorioProduct.CoinPack.IDENTIFIER))
        {
            ValvorioProduct.CoinPack _coinPack = new ValvorioProduct.CoinPack();
            _coinPack.productID = _item.Id;
            _coinPack.userDisplayablePrice = _priceDisplayNoSymbol;
            // This check cannot fail after the Contains above, but it guards the Substring.
            int _indexOf = _coinPack.productID.IndexOf(ValvorioProduct.CoinPack.IDENTIFIER);
            if (_indexOf == -1)
            {
                Debug.Log("IndexOf == -1");
                return null;
            }
            // For an ID ending in "coinpack.2", this takes "2", which maps to 275 coins below; a
            // non-numeric remainder makes int.Parse throw.
            string _coinsString = _coinPack.productID.Substring(_indexOf + ValvorioProduct.CoinPack.IDENTIFIER.Length);
            int _coinsPack = int.Parse(_coinsString);

            switch (_coinsPack)
            {
                case 1:
                    _coinPack.coinAmount = ValvorioProduct.CoinPack.VALUE_PACK1;
                    break;
                case 2:
                    _coinPack.coinAmount = ValvorioProduct.CoinPack.VALUE_PACK2;
                    break;
                case 3:
                    _coinPack.coinAmount = ValvorioProduct.CoinPack.VALUE_PACK3;
                    break;
                // Tier numbers other than 1 to 3 give null, and the item is then listed as null.
                default:
                    return null;
            }
            return _coinPack;
        }
        else if(_item.Id.Contains(ValvorioProduct.UnlockPack.IDENTIFIER_UNLIMITED_UNLOCK))
        {
            ValvorioProduct.UnlockPack _unlockPack = new ValvorioProduct.UnlockPack();
            _unlockPack.productID = _item.Id;
            _unlockPack.userDisplayablePrice = _priceDisplayNoSymbol;
            _unlockPack.featureToUnlock = ValvorioProduct.UnlockPack.Feature.UnlimitedPlay;
            return _unlockPack;
        }
        return null;
    }

    void restoreTransactions()
    {
        if (!Unibiller.Initialised)
        {
            ValvorioDialogNote _e = new ValvorioDialogNote("UI-Icon-Check");
            _e.show("Error", "Store not initialized.");
        }
        else
            Unibiller.restoreTransactions();
    }

    void onRestoreTransactionsCompleted(bool _isRestorationSuccessful)
    {
        // Counts past purchases of the fixed unlock ID; the grant is applied only while the game
        // is still the Free version, so a repeat restore does nothing.
        int _unlockCount = Unibiller.GetPurchaseCount("valvorio.discorun.unlock");
        if (_unlockCount > 0 && GameVersion.type == GameVersion.Type.Free)
        {
            ValvorioProduct _product = getUnlockProduct();
            // Null when no unlock product was listed, and then nothing is granted.
            if (_product != null)
                _product.completePurchase();
        }
        else if(!_isRestorationSuccessful)
        {
            ValvorioDialogNote _e = new ValvorioDialogNote("UI-Icon-Check");
            _e.show("Error", "Error while restoring transactions.");
        }
    }

    void startPurchase(ValvorioProduct _product)
    {
        Unibiller.initiatePurchase(_product.productID, string.Empty);
    }

    void onPurchaseSuccessful(Unibill.PurchaseEvent _purchaseEvent)
    {
        // Matches the purchased item to a listed product by exact ID; unmatched or null items
        // grant nothing.
        ValvorioProduct _foundProduct = productsAvailable.Find(
            delegate(ValvorioProduct _item)
            {
                if (_item != null && _purchaseEvent.PurchasedItem != null && _item.productID == _purchaseEvent.PurchasedItem.Id)
                    return true;
                return false;
            });

        if (_foundProduct != null)
        {
            _foundProduct.completePurchase();
        }
    }

    void onPurchaseFailed(Unibill.PurchaseFailedEvent _failure)
    {
    }
}
