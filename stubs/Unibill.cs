// Stand-in for the Unibill billing plug-in (not Unibill): lists the products of Resources/unibillInventory, buys and restores nothing unless a test's own call sets a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stands in for a store-backed biller: Initialise loads the product list from Resources, while
/// initiatePurchase and restoreTransactions complete only ids queued by StandInGrantNextPurchase,
/// counting each completion; other purchases fail without any store, and restoring always reports
/// success.
/// </summary>
public enum UnibillState { UNIBILL_INITIALISED, UNIBILL_CANCELLED, UNIBILL_ERROR }

public enum UnibillError { INVENTORY_MISSING }

public class PurchasableItem {
	public string Id { get; private set; }
	public bool AvailableToPurchase { get; private set; } = true;
	public decimal priceInLocalCurrency { get; private set; }
	public string isoCurrencySymbol { get; private set; }
	public string localizedPriceString { get; private set; }
}

// The product list as the game ships it: Resources/unibillInventory.json.
public class UnibillInventory : ScriptableObject {
	public PurchasableItem[] items;
}

namespace Unibill {
	public class PurchaseEvent {
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseEvent(PurchasableItem _item) { PurchasedItem = _item; }
	}

	public class PurchaseFailedEvent {
		public PurchasableItem PurchasedItem { get; private set; }
		public string Reason { get; private set; }
		public PurchaseFailedEvent(PurchasableItem _item, string _reason) { PurchasedItem = _item; Reason = _reason; }
	}
}

public static class Unibiller {
	private const string INVENTORY_RESOURCE = "unibillInventory";

	private static PurchasableItem[] items = new PurchasableItem[0];
	private static readonly List<UnibillError> errors = new List<UnibillError>();
	private static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
	private static readonly List<string> grantedPurchases = new List<string>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	public static bool Initialised { get; private set; }
	public static UnibillError[] Errors { get { return errors.ToArray(); } }
	public static string BillingPlatform { get { return "none (stand-in)"; } }
	public static PurchasableItem[] AllPurchasableItems { get { return (PurchasableItem[])items.Clone(); } }

	public static void Initialise() {
		errors.Clear();
		UnibillInventory inventory = Resources.Load<UnibillInventory>(INVENTORY_RESOURCE);
		if (inventory == null || inventory.items == null) {
			errors.Add(UnibillError.INVENTORY_MISSING);
			if (onBillerReady != null) {
				onBillerReady(UnibillState.UNIBILL_ERROR);
			}
			return;
		}
		items = inventory.items;
		Initialised = true;
		if (onBillerReady != null) {
			onBillerReady(UnibillState.UNIBILL_INITIALISED);
		}
	}

	// Test-only: the next purchase (or restore) of _id succeeds.
	public static void StandInGrantNextPurchase(string _id) {
		grantedPurchases.Add(_id);
	}

	public static int GetPurchaseCount(string _id) {
		int count;
		return purchaseCounts.TryGetValue(_id, out count) ? count : 0;
	}

	/// <summary>
	/// An unknown id fails with a null item and reason "unknown item"; a known id that was not
	/// granted fails with "no store".
	/// </summary>
	public static void initiatePurchase(string _id, string _developerPayload) {
		PurchasableItem item = Array.Find(items, (PurchasableItem _i) => _i.Id == _id);
		if (item == null || !grantedPurchases.Remove(_id)) {
			if (onPurchaseFailed != null) {
				onPurchaseFailed(new Unibill.PurchaseFailedEvent(item, item == null ? "unknown item" : "no store"));
			}
			return;
		}
		complete(item);
	}

	public static void restoreTransactions() {
		foreach (string id in grantedPurchases.ToArray()) {
			PurchasableItem item = Array.Find(items, (PurchasableItem _i) => _i.Id == id);
			if (item != null) {
				grantedPurchases.Remove(id);
				complete(item);
			}
		}
		if (onTransactionsRestored != null) {
			onTransactionsRestored(true);
		}
	}

	private static void complete(PurchasableItem _item) {
		purchaseCounts[_item.Id] = GetPurchaseCount(_item.Id) + 1;
		if (onPurchaseCompleteEvent != null) {
			onPurchaseCompleteEvent(new Unibill.PurchaseEvent(_item));
		}
	}
}
