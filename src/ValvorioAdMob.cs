using Prime31;
using UnityEngine;


public class ValvorioAdMob : AdProvider
{
    const string ANDROID_AD_UNIT_DEFAULT = "YOUR_ANDROID_ADMOB_AD_UNIT_ID";
    const string IOS_AD_UNIT_DEFAULT 	 = "YOUR_IOS_ADMOB_AD_UNIT_ID";
	
	private bool isAdMobAdShowing;

    protected override void initialize()
    {
		serviceName = "ValvorioAdMob";
		AdMob.requestInterstital(ANDROID_AD_UNIT_DEFAULT, IOS_AD_UNIT_DEFAULT);
    }

	public override bool hasAdPreloaded()
	{
		return AdMob.isInterstitalReady();
	}

    protected override void show()
    {
		isAdMobAdShowing = true;
        AdMob.displayInterstital();
    }

	/// <summary>
	/// On resume after an AdMob interstitial, treat the ad as closed and request the next one.
	/// </summary>
	private void OnApplicationPause(bool _isPaused)
	{
		// AdMob does not give click callbacks under Android (at the time of this writing).
		if(!_isPaused && isAdMobAdShowing)
		{
			Debug.Log("Closing ad detected by pause!");
			isAdMobAdShowing = false;
			signalClose();
			cacheNew();
		}
	}
		
	/// <summary>
	/// Focus and pause can both fire on return; the flag is cleared by whichever runs first, so
	/// signalClose and cacheNew run only once per shown ad.
	/// </summary>
	private void OnApplicationFocus(bool _hasFocus)
	{
		// AdMob does not give click callbacks under Android (at the time of this writing).
		if(_hasFocus && isAdMobAdShowing)
		{
			Debug.Log("Closing ad detected by focus!");
			isAdMobAdShowing = false;
			signalClose();
			cacheNew();
		}
	}

	private void cacheNew()
	{
		AdMob.requestInterstital(ANDROID_AD_UNIT_DEFAULT, IOS_AD_UNIT_DEFAULT);
	}
}
