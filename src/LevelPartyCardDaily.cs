/*
 * Daily variant of the party card. It reuses the base card's click, lock and color-shuffle
 * behavior, but shows the first-attempt challenge in the middle medal slot and keeps a persisted
 * flag for whether the newest generated levels were viewed. When LevelData reports new generated
 * levels, the card first refreshes both progress views and replays the color shuffle, and then the
 * reminder flag is cleared, which locks the time label to "NEW!". Clicking the card marks the
 * levels as viewed and releases the label.
 */
using System;
using UnityEngine;

public class LevelPartyCardDaily : LevelPartyCard
{
    /// <summary>
    /// Hides the base prefab field so daily cards load their own prefab.
    /// </summary>
    private static GameObject prefab;

    [SerializeField] private GameObject newReminderLabelObject;
    [SerializeField] private DailyPartyTimeLabel timeLabel;

    private int width;
    private int height;

    /// <summary>
    /// Wraps a PlayerPrefs flag. The setter ignores unchanged values, saves every change, and
    /// raises showReminderEvent only when the flag turns false.
    /// </summary>
    private class NewLevelsReminder
    {
        public const string DATA_KEY = "DailyViewed";
        public event Action showReminderEvent;

        private bool m_hasViewedDailyLevels;
        public bool hasViewedDailyLevels
        {
            get { return m_hasViewedDailyLevels; }
            set
            {
                if (value == m_hasViewedDailyLevels) { return; }

                m_hasViewedDailyLevels = value;
                save();

                if (!m_hasViewedDailyLevels)
                {
                    if (showReminderEvent != null)
                    {
                        showReminderEvent();
                    }
                }
            }
        }

        public NewLevelsReminder()
        {
            // load assigns through the setter, so a stored true is saved back, while a stored
            // false matches the default and does nothing. No handler is attached yet, so Awake
            // shows or hides the reminder itself.
            load();
            // The card removes this handler again in its OnDestroy.
            LevelData.generatedLevelsChanged -= onNewLevels;
            // Subscribed after the card's own onDailyLevelsUpdated in Awake, so on new levels the
            // refresh and shuffle run first and the reminder is raised second.
            LevelData.generatedLevelsChanged += onNewLevels;
        }

        public void onNewLevels()
        {
            hasViewedDailyLevels = false;
        }

        public void save()
        {
            PLayerPrefsHelper.setBool(DATA_KEY, hasViewedDailyLevels);
        }

        public void load()
        {
            hasViewedDailyLevels = PLayerPrefsHelper.getBool(DATA_KEY);
        }
    }
    private NewLevelsReminder levelsViewedData;

    public static readonly string DAILY_UPDATE_TITLE = "NEW DAILY LEVELS";

    protected override void Awake()
    {
        // Both handlers are removed in OnDestroy, which then runs the base cleanup of the unlock
        // and theme events and the shuffle.
        LevelData.generatedLevelsChanged += onDailyLevelsUpdated;
        MainMenuView.forceReturnFromLevelInfo += reFlash;

        base.Awake();
        // The medalTime slot shows the first-attempt challenge here, matching the override of
        // refreshProgress below.
        medalTime.setMedalSprite(StarChallengeInfo.icons[(int)ChallengeType.FirstAttempt]);

        levelsViewedData = new NewLevelsReminder();
        levelsViewedData.showReminderEvent -= showLevelReminder;
        levelsViewedData.showReminderEvent += showLevelReminder;

        // Replaces any earlier hook, so the base onClick marks the levels viewed before its lock
        // check, on locked cards too.
        onClickHook = hideLevelReminder;

        if (levelsViewedData.hasViewedDailyLevels)
        {
            hideLevelReminder();
        }
        else
        {
            showLevelReminder();
        }
    }

    private void hideLevelReminder()
    {
        // Setting true saves only if the flag was false; it never raises the reminder event.
        levelsViewedData.hasViewedDailyLevels = true;
        timeLabel.releaseLockTextAndUpdate();
    }

    private void showLevelReminder()
    {
        timeLabel.lockText("NEW!");
    }

    private void onDailyLevelsUpdated()
    {
        refreshProgress(ProgressIconOption.Level);
        refreshProgress(ProgressIconOption.Medal);
        reFlash();
    }

    private void reFlash()
    {
        colorShuffleAnimation(DAILY_UPDATE_TITLE);
    }

    public override void refreshProgress(ProgressIconOption _shownProgress)
    {
        switch (_shownProgress)
        {
            case ProgressIconOption.Level:
                int levelsCompleted = party.getCompletedCount();
                int totalLevels = party.levels.Count;
                levelProgressLabel.text = levelsCompleted + "/" + totalLevels;
                progressSprite.spriteName = "Trophy-Finish";
                break;

            case ProgressIconOption.Medal:
                bool foundFinish = party.isChallengeCompletedFinish();
                // Unlike the base, the middle medal follows the first-attempt challenge instead of
                // the time challenge.
                bool foundFirst = party.isChallengeCompletedFirstAttempt();
                bool foundStars = party.isChallengeCompletedStars();

                if (foundFinish)
                {
                    medalFinish.setOn();
                }
                else
                {
                    medalFinish.setOff();
                }

                if (foundFirst)
                {
                    medalTime.setOn();
                }
                else
                {
                    medalTime.setOff();
                }

                if (foundStars)
                {
                    medalStars.setOn();
                }
                else
                {
                    medalStars.setOff();
                }
                break;
        }
    }

    /// <summary>
    /// Hides the base create, so callers must name LevelPartyCardDaily to get a daily card from the
    /// daily prefab.
    /// </summary>
    public static new LevelPartyCard create(LevelParty _party, Transform _parent, UIScrollView _scrollView = null)
    {
        cachePrefab();

        GameObject partyCardObject = NGUITools.AddChild(_parent.gameObject, prefab);
        LevelPartyCardDaily partyCard = partyCardObject.GetComponent<LevelPartyCardDaily>();
        partyCard.party = _party;

        partyCard.titleLabel.text = _party.fullName;

        partyCard.myColor = _party.palette.getSafeThemeColor();
        partyCard.flasher.myOriginalColor = partyCard.myColor;
        partyCard.backgroundSprite.color = partyCard.myColor;

        unlockEffectRequestEvent += partyCard.displayUnlockEffects;

        NGUITools.SetActive(partyCard.titleSprite.gameObject, false);
        NGUITools.SetActive(partyCard.titleLabel.gameObject, true);

        partyCard.checkAvailability();

        return partyCard;
    }

    protected override void OnDestroy()
    {
        // Null when Awake never ran, so there is nothing to unsubscribe.
        if (levelsViewedData != null)
        {
            levelsViewedData.showReminderEvent -= showLevelReminder;
            LevelData.generatedLevelsChanged -= levelsViewedData.onNewLevels;
        }

        LevelData.generatedLevelsChanged -= onDailyLevelsUpdated;
        MainMenuView.forceReturnFromLevelInfo -= reFlash;
        // The base removes the unlock and theme handlers and stops any color shuffle.
        base.OnDestroy();
    }

    private static void cachePrefab()
    {
        if (prefab == null) prefab = (GameObject)Resources.Load("PartyCardColoredDaily");
    }
}
