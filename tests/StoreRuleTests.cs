using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// The rules the store jobs rest on: which billing items become products, energy coming back with
/// the clock, and what a granted purchase or a registered offer gives.
[Collection("in-process")]
public class StoreRuleTests {
	public StoreRuleTests() {
		Application.persistentDataPath = Session.newDataPath();
		PlayerPrefs.DeleteAll();
	}

	private static ValvorioProduct parse(string _id, decimal _price) {
		PurchasableItem item = new PurchasableItem();
		typeof(PurchasableItem).GetProperty("Id").SetValue(item, _id);
		typeof(PurchasableItem).GetProperty("priceInLocalCurrency").SetValue(item, _price);
		typeof(PurchasableItem).GetProperty("isoCurrencySymbol").SetValue(item, "USD");
		object store = RuntimeHelpers.GetUninitializedObject(typeof(ValvorioUnibillStore));
		MethodInfo parseProduct = typeof(ValvorioUnibillStore).GetMethod("parseProduct", BindingFlags.NonPublic | BindingFlags.Instance);
		return (ValvorioProduct)parseProduct.Invoke(store, new object[] { item });
	}

	[Theory]
	[InlineData("coinpack.1", 0.99, "CoinPack 125 USD 0.99")]
	[InlineData("coinpack.3", 19.99, "CoinPack 3200 USD 19.99")]
	[InlineData("coinpack.4", 0.99, "none")]
	[InlineData("valvorio.discorun.unlock", 2.99, "UnlockPack USD 2.99")]
	[InlineData("unlock.coinpack.2", 1.99, "CoinPack 275 USD 1.99")]
	[InlineData("com.other.item", 0.99, "none")]
	public void billingItemsBecomeCoinPacksByTheirNumberOrTheUnlock(string _id, double _price, string _expected) {
		ValvorioProduct product = parse(_id, (decimal)_price);

		string found = product == null ? "none" : product.GetType().Name
			+ (product is ValvorioProduct.CoinPack ? " " + ((ValvorioProduct.CoinPack)product).coinAmount : "") + " " + product.userDisplayablePrice;
		Assert.Equal(_expected, found);
		Assert.True(product == null || product.productID == _id);
	}

	private static Energy launchEnergy(int _energy, double _minutesAgo) {
		PlayerPrefs.SetInt("E", _energy);
		PlayerPrefs.SetString("Time", DateTime.Now.AddMinutes(-_minutesAgo).Ticks.ToString());
		return new GameObject("Energy").AddComponent<Energy>();
	}

	[Theory]
	[InlineData(0, 5, 0, "4:59")]
	[InlineData(0, 25, 2, "4:59")]
	[InlineData(4, 45, 5, "")]
	[InlineData(1, 51, 5, "")]
	public void energyComesBackOnePerWholeTenMinutesUpToFive(int _energy, double _minutesAgo, int _expected, string _timeLeft) {
		Energy energy = launchEnergy(_energy, _minutesAgo);
		try {
			Assert.Equal(_timeLeft, Energy.getCurrentTimeLeft());
			Assert.Equal(_expected, Energy.energyLeft);
			Assert.Equal(_expected, PlayerPrefs.GetInt("E"));
		} finally {
			Object.DestroyImmediate(energy.gameObject);
		}
	}

	[Fact]
	public void spendingFromFullStartsTheClockAtTheSpendNotAtAnOldCount() {
		Energy energy = launchEnergy(5, 120);
		try {
			Assert.True(Energy.useEnergy());

			Assert.Equal(4, Energy.energyLeft);
			Assert.Equal("9:59", Energy.getCurrentTimeLeft());
			Assert.True(DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("Time")) < TimeSpan.TicksPerMinute);
		} finally {
			Object.DestroyImmediate(energy.gameObject);
		}
	}

	[Theory]
	[InlineData("tap 275", "coinpack.2", "Title \"COIN PACK\"", "Description \"275 coins received!\"", "Stars = 275")]
	[InlineData("tap RestorePurchasesCard", "valvorio.discorun.unlock", "Title \"UNLOCKED!\"", "Description \"Unlimited play, no energy limits!\"", "GameVersion = 1")]
	public void aGrantedPurchaseOrRestoreCompletesItsProductOnce(string _press, string _id, string _title, string _text, string _saved) {
		string output = StoreJobTests.play("wait 2\ntap StoreTab\nwait 1\n#call grant " + _id + "\n" + _press + "\nwait 1\nshow\nprefs\ntap OkButton\n"
			+ _press + "\nwait 1\nshow\nquit\n");

		string[] presses = output.Split("> " + _press);
		Assert.Contains(_title, presses[1]);
		Assert.Contains(_text, presses[1]);
		Assert.Contains(_saved, presses[1]);
		Assert.DoesNotContain("DialogRoot", presses[2]);
		Assert.DoesNotContain("exception:", output);
	}

	[Theory]
	[InlineData("megaparty", "GameVersion = 1", "DialogRoot")]
	[InlineData("coins 20 Gift! Enjoy", "Title \"GIFT!\"\nMainMenu/UIRoot/DialogRoot/ValvorioOneButtonDialogUI/TweenRoot/Description \"Enjoy\"", "GameVersion")]
	public void aRedeemedOfferGivesMegaPartyQuietlyOrShowsItsOwnMessage(string _offer, string _expected, string _absent) {
		string output = StoreJobTests.play("wait 2\ntap StoreTab\nwait 1\n#call offer CODE " + _offer + "\ntap RedeemCodeCard\nwait 1\ntype CODE\n"
			+ "tap PositiveButton\nwait 1\nshow\nprefs\nquit\n");

		string after = output.Split("> tap PositiveButton")[1];
		Assert.Contains(_expected, after);
		Assert.DoesNotContain(_absent, after);
		Assert.DoesNotContain("exception:", output);
	}
}
