/*
 * Unity Ads provider: initialize starts the SDK with test mode off and debug output off. Readiness
 * comes from Advertisement.IsReady, and show plays an ad with no placement id given.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using ShowResult = UnityEngine.Advertisements.ShowResult;

public class ValvorioUnityAds : AdProvider
{
	const string APP_ID = "YOUR_UNITY_ADS_GAME_ID";

	protected override void initialize()
	{
		serviceName = "ValvorioUnityAds";
		Advertisement.debugLevel = Advertisement.DebugLevel.None;
		Advertisement.Initialize(APP_ID, false);
	}
	
	public override bool hasAdPreloaded()
	{
		return Advertisement.IsReady();
	}
	
	protected override void show() 
	{
		ShowOptions opts = new ShowOptions();
		opts.resultCallback = adResult;
		Advertisement.Show(null, opts);
	}
	
	/*
	 * Called even when the ad was closed early.
	 */
	private void adResult(ShowResult _result)
	{
		// Reports the close for every result, so finished, skipped and failed ads all end the same
		// way.
		signalClose();
	}
}
