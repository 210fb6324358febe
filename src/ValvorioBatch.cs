/*
 * Connects the Batch plugin's unlock events to in-game rewards. initialize creates one persistent
 * plugin object and subscribes three handlers. A code typed into attemptCodeRedeem's dialog goes
 * through redeemCode to the plugin, which answers through the success or failure handler.
 * Successful codes and automatic offers both end in BatchRedeemAutomaticOffer, which grants coins
 * or unlimited play and shows at most one dialog.
 */
using UnityEngine;
using System;

public class ValvorioBatch : MonoBehaviour
{
	
	public const string URL_SCHEME_ANDROID		= "YOUR_ANDROID_URL_SCHEME";
	private const string API_KEY_ANDROID_LIVE 	= "YOUR_ANDROID_LIVE_API_KEY";
	private const string API_KEY_ANDROID_DEV 	= "YOUR_ANDROID_DEV_API_KEY";
	
	public const string URL_SCHEME_IOS		= "YOUR_IOS_URL_SCHEME";
	private const string API_KEY_IOS_LIVE 	= "YOUR_IOS_LIVE_API_KEY";
	private const string API_KEY_IOS_DEV 	= "YOUR_IOS_DEV_API_KEY";
	
	private const string RESOURCE_ID_COIN		= "COIN";
	private const string DEFAULT_DIALOG_TITLE	= "FREE OFFER";
	private const string DEFAULT_TOAST_MEGA_PARTY = "FREE MEGA PARTY UNLOCKED";
	private const string DEFAULT_TOAST_COINS	= " FREE COINS RECEIVED";
	
	public const bool isBatchInUse				= true;
	
	/// <summary>
	/// Set once by initialize; being non-null is also what stops a second initialization.
	/// </summary>
	private static Batch.BatchPlugin plugin;
	/// <summary>
	/// Opened by redeemCode and finished by whichever result handler answers.
	/// </summary>
	private static ValvorioDialogWait waitDialog;
	
	/// <summary>
	/// Calls to this are dropped unless VALVORIO_USE_BATCH is defined. A second call returns early
	/// because plugin is already set.
	/// </summary>
	[System.Diagnostics.Conditional("VALVORIO_USE_BATCH")]
	public static void initialize()
	{
		if(plugin != null) return;
		
		var config = new Batch.Config();
		config.IOSAPIKey = API_KEY_IOS_LIVE;
		config.AndroidAPIKey = API_KEY_ANDROID_LIVE;
		
		GameObject container = new GameObject();
		// The container outlives scene loads, so the plugin and its handlers stay alive.
		DontDestroyOnLoad(container);
		plugin = container.AddComponent<Batch.BatchPlugin>(); //Get an instance
		
		plugin.Unlock.RedeemAutomaticOffer += BatchRedeemAutomaticOffer;
		plugin.Unlock.RedeemCodeSuccess += BatchRedeemCodeSuccess;
		plugin.Unlock.RedeemCodeFailed += BatchRedeemCodeFailed;
		
		plugin.StartPlugin(config);
	}
	
	/// <summary>
	/// Compiled only with DEBUG_VALVORIO_BATCH. It feeds a locally built offer straight into the
	/// redeem handler.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_VALVORIO_BATCH")]
	public static void test()
	{
		Batch.Offer offer = new Batch.Offer("TEST");
		offer.Resources.Add(new Batch.Resource(RESOURCE_ID_COIN, string.Empty, 20));
		offer.AdditionalParameters.Add("dialogtitle", "Congrats!");
		offer.AdditionalParameters.Add("dialogmessage", "You've unlocked 20 coins and Mega Party thanks to AppGratis.");
		
		BatchRedeemAutomaticOffer(offer);
	}
	
	[System.Diagnostics.Conditional("DEBUG_VALVORIO_BATCH")]
	public static void test2()
	{
		Batch.Offer offer = new Batch.Offer("TEST2");
		offer.Features.Add(new Batch.Feature("MEGA_PARTY", string.Empty, string.Empty, 0));
		
		BatchRedeemAutomaticOffer(offer);
	}
	
	public static void attemptCodeRedeem()
	{
		// Pressing OK passes the entered text straight to redeemCode.
		ValvorioDialogInput dialog = new ValvorioDialogInput("OK", "Cancel");
		dialog.positiveEvent += redeemCode;
		dialog.show("REDEEM REWARD CODE", "ENTER CODE BELOW AND PRESS OK");
	}
	
	public static void redeemCode(string _code)
	{
		waitDialog = new ValvorioDialogWait(string.Empty, false);
		waitDialog.show("CHECKING CODE: " + _code, "PLEASE WAIT");
		
		// Needs initialize to have run, because plugin is null until then.
		plugin.Unlock.RedeemCode(_code);
	}
	
	private static void BatchRedeemAutomaticOffer(Batch.Offer _offer)
	{
		string resultMessage = string.Empty;
		string titleKey			= DEFAULT_DIALOG_TITLE;
		// A failed TryGetValue writes null to the out value, so the default title is assigned
		// again.
		if(!_offer.AdditionalParameters.TryGetValue("dialogtitle", out titleKey))
		{
			titleKey = DEFAULT_DIALOG_TITLE;
		}
		
		string message			= string.Empty;
		// message stays null when the key is absent, which IsNullOrEmpty treats as no dialog.
		_offer.AdditionalParameters.TryGetValue("dialogmessage", out message);
		
		bool needsDialog = !string.IsNullOrEmpty(message);
		
		foreach(Batch.Feature feature in _offer.Features)
		{
			string reference	= feature.Reference;
			string val			= feature.Value;
			
			// Each MEGA_PARTY feature completes an unlimited-play unlock and sets the toast text.
			if(reference == "MEGA_PARTY")
			{
				ValvorioProduct.UnlockPack product = new ValvorioProduct.UnlockPack();
				product.featureToUnlock = ValvorioProduct.UnlockPack.Feature.UnlimitedPlay;
				product.completePurchase(false);
				resultMessage = DEFAULT_TOAST_MEGA_PARTY;
			}
		}
		
		foreach(Batch.Resource resource in _offer.Resources)
		{
			string reference	= resource.Reference;
			int amount			= resource.Quantity;
			
			// Every COIN resource is granted; the last one sets the message, for example 20 gives
			// "20 FREE COINS RECEIVED".
			if(reference == RESOURCE_ID_COIN)
			{
				resultMessage			= amount.ToString() + DEFAULT_TOAST_COINS;
				
				ValvorioProduct.CoinPack coinPack = new ValvorioProduct.CoinPack();
				coinPack.coinAmount = amount;
				coinPack.completePurchase(false);
			}
		}
		
		// The offer's own dialogmessage wins over the coin and mega party texts.
		if(needsDialog)
		{
			ValvorioDialogNote dialog = new ValvorioDialogNote("UI-Icon-Check");
			dialog.show(titleKey, message);
		}
		else if(!string.IsNullOrEmpty(resultMessage))
		{
			ValvorioDialogNote dialog = new ValvorioDialogNote("UI-Icon-Check");
			dialog.show("Congratulations!", resultMessage);
		}
	}
	
	private static void BatchRedeemCodeSuccess(string _code, Batch.Offer _offer)
	{
		// Closes the wait dialog before granting, so the reward dialog is not hidden behind it.
		if(waitDialog != null)
		{
			waitDialog.finish();
			waitDialog = null;
		}
		
		BatchRedeemAutomaticOffer(_offer);
	}
	
	private static void BatchRedeemCodeFailed(string _code, Batch.FailReason _reason, Batch.CodeErrorInfo _infos)
	{
		if(waitDialog != null)
		{
			waitDialog.finish();
		}
		
		ValvorioDialogNote dialog = new ValvorioDialogNote("UI-Icon-Check");
		
		// Error info can be absent; the message is then just the reason, otherwise "reason /
		// type".
		if(_infos == null)
		{
			dialog.show("CODE REDEMPTION FAILED", _reason.ToString());
		}
		else
		{
			dialog.show("CODE REDEMPTION FAILED", _reason.ToString() + " / " + _infos.Type.ToString());
		}
	}
	
}
