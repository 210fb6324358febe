using UnityEngine;

public class ValvorioAppLovin : AdProvider 
{
    const string SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";

	enum AdPreloadState{Unknown, NoCache, HasCache};
	AdPreloadState adPreloadState;

    protected override void initialize()
    {
		serviceName = "ValvorioAppLovin";
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(serviceName);
        AppLovin.PreloadInterstitial();
    }

	/// <summary>
	/// The cached state avoids querying the SDK on every call; Unknown triggers one real query
	/// whose result is then kept.
	/// </summary>
	public override bool hasAdPreloaded()
	{
		switch(adPreloadState)
		{
		case AdPreloadState.NoCache:
			return false; // don't restart loading here
		case AdPreloadState.HasCache:
			return true; // don't restart loading here
		default:
			// state is not known yet
			bool preloaded = AppLovin.HasPreloadedInterstitial();
			adPreloadState = preloaded ? AdPreloadState.HasCache : AdPreloadState.NoCache;
			return preloaded;
		}
	}

	protected override void show()
	{
		AppLovin.ShowInterstitial();
	}

	/// <summary>
	/// Receives AppLovin's listener messages by the name given in SetUnityAdListener.
	/// </summary>
	public void onAppLovinEventReceived(string _event)
	{
		switch(_event)
		{
			case "DISPLAYEDINTER":
				// A displayed interstitial has consumed the cache, so report no ad until
				// LOADEDINTER arrives.
				adPreloadState = AdPreloadState.NoCache;
				break;
			case "HIDDENINTER":
				signalClose();
				AppLovin.PreloadInterstitial();
			break;
			case "LOADEDINTER":
				adPreloadState = AdPreloadState.HasCache;
				break;
			case "LOADINTERFAILED":
				// Caching of AppLovin ads isn't deterministic. A call to
				// AppLovin.IsReadyToShowInterstitial() might return true,
				// even if the preload failed to cache anything. 
				if(adPreloadState == AdPreloadState.NoCache)
				{
					adPreloadState = AdPreloadState.NoCache;
				}
				else
				{
					adPreloadState = AdPreloadState.Unknown;
				}
			break;
		}
	}
}
