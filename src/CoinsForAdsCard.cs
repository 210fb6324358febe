/*
 * Store card offering REWARD_AMOUNT coins for watching an ad. If an ad is preloaded, a press
 * registers a one-shot handler for the ad's close and shows the ad. Otherwise it shows an
 * out-of-ads note. The handler adds the coins to the wallet and confirms with a sound and a note.
 */
using UnityEngine;

public class CoinsForAdsCard : MonoBehaviour
{
    public const int REWARD_AMOUNT = 3;

    [SerializeField]
    private UILabel rewardAmountLabel;

    private static GameObject prefab;





    public static CoinsForAdsCard create(GameObject _parent)
    {
        if (prefab == null)
        {
            prefab = Resources.Load<GameObject>("CoinsForAdsCard");
        }
        var obj = NGUITools.AddChild(_parent, prefab);
        var card = obj.GetComponent<CoinsForAdsCard>();

        return card;
    }

    private void Awake()
    {
        this.rewardAmountLabel.text = REWARD_AMOUNT.ToString();
    }

    public void UI_onPress()
    {
        if (ValvorioAdSystem.hasAdPreloaded())
        {
            // Removing first keeps at most one pending reward, even after repeated presses before
            // the ad closes.
            AdProvider.adClosedEvent -= rewardAdWatching;
            AdProvider.adClosedEvent += rewardAdWatching;
            ValvorioAdSystem.show();
        }
        else
        {
            var popup = new ValvorioDialogNote("UI-Icon-Check");
            popup.show("Out of Ads", "No Ads are available.\nPlease try again later.");
        }
    }

    /// <summary>
    /// Static and uses no instance fields, so the reward does not depend on this card still
    /// existing when the ad closes.
    /// </summary>
    private static void rewardAdWatching()
    {
        // One reward per press: ads closed later without a press give nothing.
        AdProvider.adClosedEvent -= rewardAdWatching;
        StarWallet.currentAvailable += REWARD_AMOUNT;
        TempAudioController.playEffect(TempAudioController.effectAudio.coin);
        var popup = new ValvorioDialogNote("UI-Icon-Check");
        popup.show("Ad Reward", REWARD_AMOUNT + " coins received!");
    }
}
