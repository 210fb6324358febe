/*
 * Shows a level's three challenge medals inside whichever result, pause or info screen is open,
 * and on victory counts up the coins earned. initialize stores a shared instance and hooks its
 * show, showPlain, hide and updateMedals to static events of those screens; OnDestroy removes the
 * same hooks. show starts either the coin count-up or a plain delay, and both end by raising
 * noMoreEffectsEvent with whether new medals arrived. hide stops those coroutines and deactivates
 * the object, reparenting it under the main menu UI root when no viewParent is set.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChallengeView : MonoBehaviour
{
    /// <summary>
    /// Raised 0.5 s after the coin total appears, or 1.5 s after show when there are no new medals.
    /// </summary>
    public static event Action<VictoryStatus> noMoreEffectsEvent;

    public enum VictoryStatus
    {
        NoNewMedals,
        HadNewMedals
    }

    /// <summary>
    /// Set by initialize; a later call replaces it.
    /// </summary>
    private static ChallengeView Instance;

    [SerializeField]
    private StarChallengeInfo finishMedal;
    [SerializeField]
    private StarChallengeInfo timeMedal;
    [SerializeField]
    private StarChallengeInfo starsMedal;

    [SerializeField]
    private UILabel coinsEarnedLabel;
    [SerializeField]
    private UILabel coinsTotalLabel;

    [SerializeField]
    private GameObject coinsTotal;

    [SerializeField]
    private UILabel lastTime;

    [SerializeField]
    private UIGrid grid;

    private Coroutine ongoingShowCoinsEarned;
    public static Transform viewParent;
    /// <summary>
    /// Local position applied whenever the view is reparented.
    /// </summary>
    private Vector3 offset = new Vector3(0, 215, 0);
    private Coroutine effectsOverDelayCoroutine;





    public static void initialize(ChallengeView _reference)
    {
        Instance = _reference;

        // Each removal before adding keeps one subscription per event, even if initialize runs
        // more than once.
        VictoryView.viewShownEvent -= Instance.show;
        VictoryView.viewShownEvent += Instance.show;

        VictoryView.viewClosingEvent -= Instance.hide;
        VictoryView.viewClosingEvent += Instance.hide;

        PauseView.viewShownEvent -= Instance.showPlain;
        PauseView.viewShownEvent += Instance.showPlain;

        PauseView.viewClosingEvent -= Instance.hide;
        PauseView.viewClosingEvent += Instance.hide;

        FailView.viewShowingEvent -= Instance.showPlain;
        FailView.viewShowingEvent += Instance.showPlain;

        FailView.viewClosingEvent -= Instance.hide;
        FailView.viewClosingEvent += Instance.hide;

        MainMenuView.showInfoEvent -= Instance.showPlain;
        MainMenuView.showInfoEvent += Instance.showPlain;

        MainMenuView.hideInfoEvent -= Instance.hide;
        MainMenuView.hideInfoEvent += Instance.hide;

        Game.receiveStarAwardEvent -= Instance.updateMedals;
        Game.receiveStarAwardEvent += Instance.updateMedals;
    }

    private void OnDestroy()
    {
        VictoryView.viewShownEvent -= this.show;

        VictoryView.viewClosingEvent -= this.hide;

        PauseView.viewShownEvent -= this.showPlain;

        PauseView.viewClosingEvent -= this.hide;

        FailView.viewShowingEvent -= this.showPlain;

        FailView.viewClosingEvent -= this.hide;

        MainMenuView.showInfoEvent -= this.showPlain;

        MainMenuView.hideInfoEvent -= this.hide;

        Game.receiveStarAwardEvent -= this.updateMedals;
    }

    private void updateMedals()
    {
        // Resets the shared stagger so medals animate one after another from zero delay. The medal
        // tween waits one stagger step plus the end effect delay.
        StarChallengeInfo.delay = 0;
        StarChallengeInfo.delayAddition = 0.5f;
        MedalTweener.initialDelay = StarChallengeInfo.delayAddition + TempAudioController.endEffectDelay;
        MedalTweener.duration = 0.25f;

        // Challenge indexes: 0 is the finish medal, 2 the time medal and 1 the stars medal.
        // showPlain uses the same mapping.
        finishMedal.setChallenge(LevelPlayData.lastSelectedLevel.challenges[0], false);
        timeMedal.setChallenge(LevelPlayData.lastSelectedLevel.challenges[2], false);
        starsMedal.setChallenge(LevelPlayData.lastSelectedLevel.challenges[1], false);
    }

    /// <summary>
    /// Example with two recent medals, _delay 1.5 and delayAddition 0.5: the label empties at 1.5
    /// s, shows +1 Coins at about 2.16 s and +2 Coins at about 2.49 s. The total shows at about
    /// 2.99 s, and the event fires at about 3.49 s.
    /// </summary>
    private IEnumerator rewardCoins(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        this.coinsEarnedLabel.text = string.Empty;
        NGUITools.SetActive(this.coinsEarnedLabel.gameObject, true);
        yield return new WaitForSeconds(0.33f);
        for (int i = 0; i < LevelPlayData.recentMedals.Count; i++)
        {
            // The label shows a running count, one coin per recent medal.
            int coins = i + 1;
            yield return new WaitForSeconds(0.33f);
            this.coinsEarnedLabel.text = "+" + coins + " Coins";
            TempAudioController.playEffect(TempAudioController.effectAudio.coinReward);
        }

        yield return new WaitForSeconds(StarChallengeInfo.delayAddition);

        NGUITools.SetActive(this.coinsTotal, true);
        this.coinsTotalLabel.text = StarWallet.currentAvailable.ToString();
        TempAudioController.playEffect(TempAudioController.effectAudio.coinsTotal);

        yield return new WaitForSeconds(0.5f);
        if (noMoreEffectsEvent != null)
            noMoreEffectsEvent(VictoryStatus.HadNewMedals);
    }

    private void hideCoinsEarned()
    {
        if (this.ongoingShowCoinsEarned != null)
        {
            StopCoroutine(this.ongoingShowCoinsEarned);
            this.ongoingShowCoinsEarned = null;
        }
        NGUITools.SetActive(this.coinsTotal, false);
        NGUITools.SetActive(this.coinsEarnedLabel.gameObject, false);
    }

    /// <summary>
    /// Used for the pause, fail and info screens. It plays no coin effects and sets the medals with
    /// the second argument true rather than false.
    /// </summary>
    private void showPlain()
    {
        this.hideCoinsEarned();
        if (viewParent != null)
        {
            transform.parent = viewParent;
            transform.localPosition = this.offset;
            transform.localScale = Vector3.one;
        }
        NGUITools.SetActive(this.gameObject, true);
        // showPlain hides the last time label; show leaves it as it is.
        this.lastTime.enabled = false;

        this.finishMedal.setChallenge(LevelPlayData.lastSelectedLevel.challenges[0], true);
        this.timeMedal.setChallenge(LevelPlayData.lastSelectedLevel.challenges[2], true);
        this.starsMedal.setChallenge(LevelPlayData.lastSelectedLevel.challenges[1], true);
        grid.Reposition();
    }


    private void show()
    {
        if (viewParent != null)
        {
            transform.parent = viewParent;
            transform.localPosition = this.offset;
            transform.localScale = Vector3.one;
        }
        NGUITools.SetActive(this.gameObject, true);

        // A null or empty recentMedals skips the count-up but still raises noMoreEffectsEvent
        // after the same 1.5 s.
        if (LevelPlayData.recentMedals != null && LevelPlayData.recentMedals.Count > 0)
        {
            this.ongoingShowCoinsEarned = this.StartCoroutine(this.rewardCoins(1.5f));
        }
        else
        {
            this.effectsOverDelayCoroutine = this.StartCoroutine(this.noMoreEffectsEventDelayed(1.5f));
        }
        grid.Reposition();
    }

    private IEnumerator noMoreEffectsEventDelayed(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        if (noMoreEffectsEvent != null)
            noMoreEffectsEvent(VictoryStatus.NoNewMedals);
    }

    private void hide()
    {
        // Only without a viewParent does the view move back under the main menu root; with one, it
        // stays where it was placed.
        if (viewParent == null)
        {
            transform.parent = MainMenu.uiRootObject.transform;
            transform.localPosition = this.offset;
            transform.localScale = Vector3.one;
        }
        this.hideCoinsEarned();

        if (this.effectsOverDelayCoroutine != null)
        {
            this.StopCoroutine(this.effectsOverDelayCoroutine);
            this.effectsOverDelayCoroutine = null;
        }

        NGUITools.SetActive(this.gameObject, false);
    }
}
