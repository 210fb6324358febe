using System;
using System.Collections.Generic;
using UnityEngine;

namespace Batch
{
    /// <summary>
    /// Failure possible reasons for a redeem.
    /// </summary>
    public enum FailReason
    {
        NETWORK_ERROR,
        INVALID_API_KEY,
        DEACTIVATED_API_KEY,
        INVALID_CODE,
        UNEXPECTED_ERROR,
        MISMATCH_CONDITIONS
    }

    /// <summary>
    /// The types of possible code error.
    /// </summary>
    public enum CodeErrorInfoType
    {
        OFFER_PAUSED,
        OFFER_ALREADY_ACQUIRED,
        ALREADY_CONSUMED,
        OFFER_CAPPED,
        OFFER_EXPIRED,
        UNKNOWN_CODE,
        MISSING_CONDITIONS,
        OFFER_UNSUPPORTED,
        OFFER_NOT_STARTED,
        USER_NOT_TARGETED,
        SERVER_ERROR
    };

    /// <summary>
    /// Delegate called when a redeem succeeds.
    /// </summary>
    /// <param name="code">Redeemed code.</param>
    /// <param name="offer">A <seealso cref="Batch.Offer"/> instance containing all details about the redeemed code.</param>
    public delegate void RedeemCodeSuccessHandler(string code, Offer offer);

    /// <summary>
    /// Delegate called when a redeem fails.
    /// </summary>
    /// <param name="code">Redeemed code.</param>
    /// <param name="reason">A <seealso cref="Batch.FailReason"/> containing &lt;Summary/&gt;the possible failure reason</param>
    /// <param name="infos">A <seealso cref="Batch.CodeErrorInfo"/> containing more informations about the fail.</param>
    public delegate void RedeemCodeFailedHandler(string code, FailReason reason, CodeErrorInfo infos);

    /// <summary>
    /// Delegate called when a URL redeem succeeds.
    /// </summary>
    /// <param name="code">Redeemed code.</param>
    /// <param name="offer">A <seealso cref="Batch.Offer"/> instance containing all details about the redeemed code.</param>
    public delegate void RedeemURLSuccessHandler(string code, Offer offer);

    /// <summary>
    /// Delegate called when a URL redeem happens.
    /// </summary>
    /// <param name="code">Redeemed code.</param>
    public delegate void RedeemURLCodeFoundHandler(string code);

    /// <summary>
    /// Delegate called when a URL fails.
    /// </summary>
    /// <param name="code">Redeemed code.</param>
    /// <param name="reason">A <seealso cref="Batch.FailReason"/> containing &lt;Summary/&gt;the possible failure reason</param>
    /// <param name="infos">A <seealso cref="Batch.CodeErrorInfo"/> containing more informations about the fail.</param>
    public delegate void RedeemURLFailedHandler(string code, FailReason reason, CodeErrorInfo infos);

    /// <summary>
    /// Delegate called to add an automatic offer
    /// </summary>
    /// <param name="offer">A <seealso cref="Batch.Offer"/> instance containing all details about the offer</param>
    public delegate void RedeemAutomaticOfferHandler(Offer offer);

    /// <summary>
    /// Delegate called when a restore succeeds.
    /// </summary>
    /// <param name="features">A <seealso cref="Batch.Feature"/> list containing all restored features</param>
    public delegate void RestoreSuccessHandler(List<Feature> features);

    /// <summary>
    /// Delegate called when a restore fails.
    /// </summary>
    /// <param name="reason">A <seealso cref="Batch.FailReason"/> containing &lt;Summary/&gt;the possible failure reason</param>
    public delegate void RestoreFailedHandler(FailReason reason);

    #region iOS Enums

    /// <summary>
    /// Notifications types iOS can use.
    /// </summary>
    public enum IOSNotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    };

    #endregion

    #region Android Enums

    /// <summary>
    /// The different ways a notification can notify the user
    /// </summary>
    public enum AndroidNotificationType
    {
        None = 0,
        Sound = 1,
        Vibrate = 1 << 1,
        Lights = 1 << 2,
        Alert = 1 << 3
    }

    #endregion
	#region Ads Delegate

	/// <summary>
	/// Delegate called when an interstitial is ready to be shown.
	/// </summary>
	/// <param name="placement">Placement corresponding to the ready Interstitial.</param>
	public delegate void InterstitialReadyHandler(string placement);
	
	/// <summary>
	/// Delegate called when the video interstitial for a given placement is ready.
	/// </summary>
	/// <param name="placement">Placement corresponding to the ready Interstitial.</param>
	[Obsolete ("Use InterstitialReadyHandler")]
	public delegate void AdAvailableForPlacementHandler(string placement);
	
	/// <summary>
	/// Delegate called when an interstitial fails to load for a given placement.
	/// </summary>
	/// <param name="placement">Placement corresponding to the Interstitial which failed to load.</param>
	public delegate void FailedToLoadInterstitialHandler(string placement);
	
	/// <summary>
	/// Delegate called when an interstitial fails to load for a given placement.
	/// </summary>
	/// <param name="placement">Placement corresponding to the Interstitial which failed to load.</param>
	[Obsolete ("Use FailedToLoadInterstitialForPlacementHandler")]
	public delegate void FailedToLoadAdForPlacementHandler(string placement);
	#endregion
#region Obsolete - BatchAds

	/// <summary>
	/// Kept only so older code still compiles; the ads service behind it is no longer offered.
	/// </summary>
	[Obsolete("Batch Ads has been discontinued")]
	public enum AdsError
	{
		NETWORK_ERROR,
		NO_AD_AVAILABLE,
		UNKNOWN_PLACEMENT,
		UNEXPECTED_ERROR
	};

	#endregion
}
