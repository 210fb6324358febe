/*
 * Builds and drives one menu card for a LevelParty. The static create method instantiates a cached
 * prefab under a parent, binds the party, color and title, and subscribes the card to a shared
 * static unlock-effect request. Whenever the card is enabled, created or clicked,
 * checkAvailability re-reads the party's medal progress and unlocked state and toggles the lock
 * panel. A click on an unlocked card raises partyCardClickedEvent and selects the party, while a
 * click on a locked card shows a dialog. A coroutine can cycle the background through a color list
 * with a temporary title, and disabling or destroying the card stops it and restores the party's
 * own color and name.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelPartyCard : MonoBehaviour
{
    /// <summary>
    /// Loaded once from Resources by cachePrefab and shared by every card made through the base
    /// create; the daily subclass keeps its own separate field.
    /// </summary>
    private static GameObject prefab;

    [SerializeField] protected UIWidget mainWidget;
    [SerializeField] protected UISprite backgroundSprite;
    [SerializeField] protected UILabel titleLabel;
    [SerializeField] protected UISprite titleSprite;
    [SerializeField] protected UILabel levelProgressLabel;
    [SerializeField] protected UISprite progressSprite;
    [SerializeField] protected UISprite lockPanel;

    [SerializeField] protected MedalDisplay medalFinish;
    [SerializeField] protected MedalDisplay medalTime;
    [SerializeField] protected MedalDisplay medalStars;

    /// <summary>
    /// Indicates that clicking this card is locked out temporarily.
    /// </summary>
    public bool isClickingLocked;

    /// <summary>
    /// The card's own theme color.
    /// </summary>
    protected Color myColor;

    /// <summary>
    /// Raised from onClick only when the card is unlocked at click time, before the party is
    /// selected.
    /// </summary>
    public static event Action<LevelPartyCard> partyCardClickedEvent;

    public bool isUnlocked { get; protected set; }

    /// <summary>
    /// Every card made by create adds its displayUnlockEffects here, so one request reaches all
    /// live cards and each card filters by party. OnDestroy removes the handler.
    /// </summary>
    protected static event Action<LevelParty> unlockEffectRequestEvent;
    public static event Action<LevelParty> unlockEffectsDisplayedEvent;

    public LevelParty party { get; protected set; }

    public static void displayUnlockEffectsForParty(LevelParty _party)
    {
        if (unlockEffectRequestEvent != null)
        {
            unlockEffectRequestEvent(_party);
        }
    }

    public MD_FlashMeButton flasher;
    public TextGradientFlash gradientFlash;

    public void displayUnlockEffects(LevelParty _party)
    {
        // Reference comparison: only the card bound to the requested party plays the sound and
        // flashes, then reports through unlockEffectsDisplayedEvent.
        if (_party != this.party)
        {
            return;
        }

        TempAudioController.playEffect(TempAudioController.effectAudio.partyUnlock);

        flasher.flash();
        gradientFlash.show(2.2f, false);

        if (unlockEffectsDisplayedEvent != null)
        {
            unlockEffectsDisplayedEvent(_party);
        }
    }

    public enum ProgressIconOption { Level, Medal }

    /// <summary>
    /// Runs at the start of onClick before the lock check, so it fires for locked cards too.
    /// </summary>
    public Action onClickHook;

    /// <summary>
    /// Purpose is to refresh or do reveal effects using the medal system.
    /// </summary>
    public virtual void refreshProgress(ProgressIconOption _shownProgress)
    {
        // Level mode writes a completed/total fraction, so 3 of 8 levels gives "3/8". Medal mode
        // switches each of the three medals on or off from the party's challenge results and
        // leaves the label alone.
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
                bool foundTime = party.isChallengeCompletedTime();
                bool foundStars = party.isChallengeCompletedStars();

                if (foundFinish)
                {
                    medalFinish.setOn();
                }
                else
                {
                    medalFinish.setOff();
                }

                if (foundTime)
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
    /// Ref thread: https://www.quora.com/How-many-colors-on-a-rainbow
    /// </summary>
    private static readonly Color[] valvorioColors = new Color[]
    { ColorExtensions.HexToColor("E52D2B"), ColorExtensions.HexToColor("ED7426"), // Red, Orange
    ColorExtensions.HexToColor("FDC700"), ColorExtensions.HexToColor("009999"), // Yellow, Green
    ColorExtensions.HexToColor("009CDA"), ColorExtensions.HexToColor("7E4493") }; // Indigo, Violet

    protected virtual void Awake()
    {
        // Removing before adding keeps at most one subscription of this card's handler; OnDestroy
        // removes it again.
        UIColors.themeChangedEvent -= updateTheme;
        UIColors.themeChangedEvent += updateTheme;
    }

    private void OnEnable()
    {
        checkAvailability();
    }

    private void OnDisable()
    {
        // Unity stops a disabled object's coroutines without running their final lines, so this
        // clears the handle and restores the card's own color and title itself.
        stopColorShuffle();
    }

    protected void checkAvailability()
    {
        // When party is still null, as in an OnEnable before create has assigned it, isUnlocked
        // keeps its previous value, which starts false, so the lock panel stays visible.
        if (party != null)
        {
            refreshProgress(ProgressIconOption.Medal);
            isUnlocked = party.isUnlocked;
        }

        if (isUnlocked)
        {
            lockPanel.gameObject.SetActive(false);
        }
        else
        {
            lockPanel.gameObject.SetActive(true);
        }
    }

    private Coroutine colorShuffleTask;

    public static LevelPartyCard create(LevelParty _party, Transform _parent, UIScrollView _scrollView = null)
    {
        cachePrefab();

        // The new card's party is assigned only after this call, so its Awake and OnEnable see no
        // party yet; checkAvailability is called again below.
        GameObject partyCardObject = NGUITools.AddChild(_parent.gameObject, prefab);
        LevelPartyCard partyCard = partyCardObject.GetComponent<LevelPartyCard>();
        partyCard.party = _party;

        partyCard.titleLabel.text = _party.fullName;

        // Stored in myColor so the flasher and the end of a color shuffle can return to it.
        partyCard.myColor = _party.palette.getSafeThemeColor();
        partyCard.flasher.myOriginalColor = partyCard.myColor;
        partyCard.backgroundSprite.color = partyCard.myColor;

        unlockEffectRequestEvent += partyCard.displayUnlockEffects;

        NGUITools.SetActive(partyCard.titleSprite.gameObject, false);
        NGUITools.SetActive(partyCard.titleLabel.gameObject, true);

        // if we're trying to override anything with a literal. FloorToInt is there to ensure we're not off by 1 pixel.
        if (_scrollView != null)
        {
            // Flooring drops a fractional panel width, so 719.6 becomes 719.
            partyCard.mainWidget.width = Mathf.FloorToInt(_scrollView.panel.width);
        }

        partyCard.checkAvailability();

        return partyCard;
    }

    public void colorShuffleAnimation(string text = "Jump 'n' Run Party!")
    {
        // StartCoroutine cannot run on an inactive object, so the call is skipped while the card
        // is hidden.
        if (gameObject.activeInHierarchy)
        {
            colorShuffleTask = StartCoroutine(colorShuffleCoroutine(valvorioColors, party.partyOrderNumber, 0.15f, 1.5f, text));
        }
    }

    private void stopColorShuffle()
    {
        if (colorShuffleTask != null)
        {
            StopCoroutine(colorShuffleTask);
            colorShuffleTask = null;
        }

        if (backgroundSprite != null)
        {
            backgroundSprite.color = myColor;
        }

        if (titleLabel != null)
        {
            titleLabel.text = party.fullName;
        }
    }

    protected virtual void OnDestroy()
    {
        unlockEffectRequestEvent -= displayUnlockEffects;
        UIColors.themeChangedEvent -= updateTheme;
        stopColorShuffle();
    }

    private IEnumerator colorShuffleCoroutine(Color[] _colors, int _offset, float _displayDuration, float _totalDuration, string text)
    {
        float timeSpent = 0f;
        int maxIndex = _colors.Length - 1;
        // The start index is the order number modulo five. Order number 7 gives 2, so the colors
        // run from index 2 through 5 and then wrap to 0.
        int index = _offset % maxIndex;

        titleLabel.text = text;
        // Each pass shows one color for _displayDuration seconds; with 0.15 and 1.5 from
        // colorShuffleAnimation that is about ten steps.
        while (timeSpent < _totalDuration)
        {
            if (index > maxIndex)
            {
                index = 0;
            }

            backgroundSprite.color = _colors[index];
            ++index;
            yield return new WaitForSeconds(_displayDuration);
            timeSpent += _displayDuration;
        }

        // Reached only when the loop runs to its end; an early stop relies on stopColorShuffle for
        // the same restore.
        backgroundSprite.color = myColor;
        titleLabel.text = party.fullName;
    }

    public UISprite getSprite() { return null; }

    public void onClick()
    {
        //--- do nothing if clicking is locked at the moment
        if (isClickingLocked) { return; }

        if (onClickHook != null)
            onClickHook();

        // Unlock state is re-read at click time, so a party unlocked since the card was built
        // opens without recreating the card.
        checkAvailability();
        if (isUnlocked)
        {
            ButtonEffect.showEffect(gameObject);
            if (partyCardClickedEvent != null)
            {
                partyCardClickedEvent(this);
            }
            party.setAsSelected();
        }
        else
        {
            ValvorioDialogNote locked = new ValvorioDialogNote("UI-Icon-Check");
            locked.show("Party Locked", "Complete previous Party to unlock.");
            return;
        }
    }

    private void updateTheme()
    {
        // nothing at the moment
    }

    private static void cachePrefab()
    {
        if (prefab == null) prefab = (GameObject)Resources.Load("PartyCardColored");
    }
}
