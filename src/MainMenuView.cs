/*
 * Drives the level menu as a three-step drill-down: the party list, the level list of the chosen
 * party, and level info for the chosen level. The static state records which step is shown. Card
 * selection events move forward a step; the back button, registered with BackStack, or
 * UI_backButtonPress moves back one. Each step slides its grid or panel in or out with iTween
 * using two shared Hashtables, and finished exits deactivate their object through
 * onSubStateExitComplete. Static events let navbar and back-button code follow each change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainMenuView : MonoBehaviour {

    // dispatched when backing without using the backbutton. never comment out
    public static event Action forceReturnFromLevelInfo;
    public enum LevelMenuState { PartyList, LevelList, LevelInfo }
    /// <summary>
    /// Height given to each filler widget that loadLevelCards adds to a short level list.
    /// </summary>
    const int CARD_HEIGHT_LEVEL = 256; // cache upon change. using NGUI calculations is SLOW during init
    const int GRID_HEIGHT_LEVEL = 266; // grid height is used for spacing. from pivot to pivot distance
    const int GRID_HEIGHT_PARTY = 266;

    [SerializeField]
    UISprite headerBGSprite;
    [SerializeField]
    UISprite headerEdgeSprite;
    [SerializeField]
    UISprite centerBGSprite;
    [SerializeField]
    UISprite footerBGSprite;
    [SerializeField]
    UISprite footerEdgeSprite;

    [SerializeField]
    UIScrollView partyScroll;   // scroll view of the parties
    [SerializeField]
    UIGrid partyGrid;           // grid of the parties
    [SerializeField]
    UIScrollView levelScroll;   // scroll view of the levels in a party
    [SerializeField]
    UIGrid levelGrid;           // grid of the levels in a party
    [SerializeField]
    UIWidget[] labels;          // labels

    [SerializeField]
    UIDragScrollView partyScrollDrag; // a drag script for the party scroll view, tied to the scrollable panel

    [SerializeField]
    GameObject backButtonRoot; // back button
    /// <summary> the default tween target for movements off screen </summary>
    static readonly Vector3 leftTarget = Vector3.left * 2000f;
    /// <summary> the default tween target for movements off screen </summary>
    static readonly Vector3 rightTarget = Vector3.right * 2000f;
    /// <summary>
    /// Static, so other code can read the current step without a reference to the view; only
    /// showParties, showLevels and showInfo set it.
    /// </summary>
    public static LevelMenuState state { get; private set; }
    /// <summary>
    /// Runs focusLastParty or focusLevelScrollToLastPlayed 0.1 s after a grid has been built.
    /// </summary>
    Timer scrollCheckTimer;     // timer used for checking that the scrollview selects the correct level
    LevelData data;             // level data - all party and level information

    List<GameObject> partyCards;      // list of instantiated party cards
    List<LevelListItem3> levelCards;        // list of instantiated level cards
    /// <summary>
    /// Taken from the first party card, which createPartyCard always builds as a daily card.
    /// </summary>
    LevelPartyCardDaily dailyPartyCard; // the daily task
    /// <summary>
    /// Compared with each newly selected party so that level cards are rebuilt only when the party
    /// changes.
    /// </summary>
    LevelParty lastDisplayedParty;      // the party the last loaded levels belong to
    /// <summary>
    /// Set by onLevelSelected; show() refocuses the level list only when the level loaded last
    /// differs from it.
    /// </summary>
    Leveldefinition lastManuallySelectedLevel;  // the level manually selected last

    [SerializeField]
    UnityEngine.GameObject levelInfoRoot;
    [SerializeField]
    UISprite levelInfoEdge;
    [SerializeField]
    UISprite levelInfoTitleLine;
    
    [SerializeField]
    GameObject bgSprite;
    [SerializeField]
    GameObject fakeFloor;

    /// <summary> dispatched when the back button is shown </summary>
    public static event Action backButtonShownEvent;

    /// <summary> dispatched when the back button is hidden </summary>
    public static event Action backButtonHiddenEvent;

    /// <summary> dispatched when going to the selected level </summary>
    public static event Action goToLevelEvent;

    /// <summary> dispatched when the relevant view shows </summary>
    public static event Action partyMenuShownEvent;     // purpose: handling backButtons and navbar correctly
    /// <summary> dispatched when the relevant view shows </summary>
    public static event Action showLevelListEvent;      // purpose: handling backButtons and navbar correctly
    /// <summary> dispatched when the relevant view shows </summary>
    public static event Action showInfoEvent;           // purpose: handling backButtons and navbar correctly

    /// <summary> dispatched when the relevant view hides </summary>
    public static event Action hideInfoEvent;           // purpose: handling backButtons and navbar correctly
    public static event Action viewChangedEvent;        // purpose: handling backButtons and navbar correctly

    /// <summary>
    /// Shared iTween argument tables. The position entry is removed and re-added before each
    /// MoveTo, so only that entry changes between moves.
    /// </summary>
    Hashtable enterFromSide = new Hashtable();
    Hashtable exitToSide    = new Hashtable();
    /// <summary>
    /// Empty widgets that pad a short level list; created lazily in loadLevelCards and destroyed in
    /// clearCurrentLevels.
    /// </summary>
    List<UIWidget> scrollFillers;

    /// <summary>
    /// Set in Start to this object so other code can reach the view statically.
    /// </summary>
    public static GameObject viewRoot { get; private set; }
    
    /* INIT ********************************************************************************/
    void Start() {
        // instantiate animation tables and cache
        enterFromSide.Add("time",           0.5f);
        enterFromSide.Add("position",       Vector3.zero);
        enterFromSide.Add("islocal",        true);
        enterFromSide.Add("ignoretimescale",true);

        // Exits take 2.5 s against 0.5 s for entries, so an exiting panel is still moving off
        // screen after the next one has arrived.
        exitToSide.Add("time",              2.5f);
        exitToSide.Add("position",          MainMenuView.leftTarget);
        exitToSide.Add("islocal",           true);
        exitToSide.Add("ignoretimescale",   true);
        // When an exit tween ends, iTween calls onSubStateExitComplete on this object with
        // oncompleteparams. The hide methods set that to the moved object, so the object is
        // deactivated.
        exitToSide.Add("oncomplete",        "onSubStateExitComplete");
        exitToSide.Add("oncompletetarget",  gameObject);
        exitToSide.Add("oncompleteparams",  null);

        viewRoot = this.gameObject;
        // Each handler is removed before it is added, so running this again does not subscribe it
        // twice; OnDestroy removes them all.
        MenuViewButton.pressedEvent                 -= checkMenuButtonPress;
        MenuViewButton.pressedEvent                 += checkMenuButtonPress;

        partyMenuShownEvent                         -= hideBackButton;
        partyMenuShownEvent                         += hideBackButton;
        if (partyCards == null) {
            partyCards  = new List<GameObject>();
        }
        if (levelCards == null) {
            levelCards  = new List<LevelListItem3>();
        }
        scrollCheckTimer = Timer.create();
        scrollCheckTimer.name                       = "Timer-MenuScrollViewCheck";
        scrollCheckTimer.transform.parent           = transform;

        LevelParty.partySelectedEvent               -= onPartySelected;
        LevelParty.partySelectedEvent               += onPartySelected;

        LevelListItem3.levelSelected                -= onLevelSelected;
        LevelListItem3.levelSelected                += onLevelSelected;

        UIColors.themeChangedEvent                  -= updateTheme;
        UIColors.themeChangedEvent                  += updateTheme;

        BackStack.outOfCallbacksEvent               -= quitGame;
        BackStack.outOfCallbacksEvent               += quitGame;

        // hideInfo listens on goToLevelEvent, so starting a level slides the info panel out.
        goToLevelEvent                              -= hideInfo;
        goToLevelEvent                              += hideInfo;

        // Level data must exist before data.parties is read to build the party cards below.
        data = ResourcesHelper.LoadAndInstantiate("LevelData", Vector3.zero, Quaternion.identity).GetComponent<LevelData>();
        if (data.loadAllLevelsOnStartup) {
            data.reloadLevelData();
        }
        data.updateChallenges();

        StarWallet.load();

        // populate view
        loadPartyCards(data.parties);
        // Enters the party list step, which also sets state to PartyList.
        showParties();

        // events
        DailyLevels.dailySeedChanged += onDailyLevelsChanged;

        // Applies the current theme colours once; later changes arrive through themeChangedEvent.
        updateTheme();
    }
    /// <summary>
    /// oncomplete target of exitToSide: receives the object that finished sliding out and
    /// deactivates it.
    /// </summary>
    public void onSubStateExitComplete(GameObject _gameObject) {
        NGUITools.SetActive(_gameObject, false);
    }
    /// <summary>
    /// Removes the handlers added in Start, because the events are static and would otherwise keep
    /// calling this destroyed view.
    /// </summary>
    void OnDestroy() {
        MenuViewButton.pressedEvent                 -= checkMenuButtonPress;
        partyMenuShownEvent                         -= hideBackButton;
        LevelParty.partySelectedEvent               -= onPartySelected;
        LevelListItem3.levelSelected                -= onLevelSelected;
        UIColors.themeChangedEvent                  -= updateTheme;
        goToLevelEvent                              -= hideInfo;
        BackStack.outOfCallbacksEvent               -= quitGame;
        DailyLevels.dailySeedChanged                -= onDailyLevelsChanged;
    }
    /// <summary>
    /// Acts only while level info is shown for a generated level. The view then falls back to the
    /// party list and tells listeners through forceReturnFromLevelInfo.
    /// </summary>
    void onDailyLevelsChanged() {
        if (state == LevelMenuState.LevelInfo) {
            if (LevelPlayData.lastSelectedLevel.generated) {
                // refresh parties
                hideInfo();
                showParties();
                if (forceReturnFromLevelInfo != null) {
                    forceReturnFromLevelInfo();
                }
            }
        }
    }
    /// <summary>
    /// Resets the timer that runs the delayed focus callbacks.
    /// </summary>
    void OnDisable() {
        scrollCheckTimer.resetClear();
    }

    /// <summary>
    /// Handler for BackStack.outOfCallbacksEvent: when back has no callback left, this asks before
    /// quitting, but only while the game is in its menu state.
    /// </summary>
    void quitGame() { // prompt for quit game
        if (GameState.main != GameState.MainState.Menu) { return; }
        ValvorioDialog dialog = new ValvorioDialog("UI-Icon-Check", "Cancel");
        dialog.positiveEvent += quitConfirmed;
        dialog.show("Quit game", "Do you want to quit?");
    }
    void quitConfirmed() {
        Application.Quit();
    }

    /* EVENT LISTENERS ********************************************************************/
    // party selected - prime the scrollviews
    void onPartySelected(LevelParty _party) {
        // Ignores selections while the party list is not active.
        if (!this.partyScroll.isActiveAndEnabled) { return; }
        // Parties leave to the left while the level grid starts at the right target and slides in.
        hideParties(MainMenuView.leftTarget);
        showLevels(MainMenuView.rightTarget);
        // Reuses the existing level cards when the same party is chosen again; the levels are read
        // from LevelPlayData.lastSelectedParty.
        if (this.lastDisplayedParty != _party) {
            this.lastDisplayedParty = _party;
            loadLevelCards(LevelPlayData.lastSelectedParty.levels);
        }
        showBackButton();
    }

    // useable when the scrollview automation fails for some reason
    void onLevelSelected(Leveldefinition _level) {
        // Ignores selections while the level list is not active.
        if (!this.levelScroll.isActiveAndEnabled) { return; }
        lastManuallySelectedLevel = _level;
        // Levels slide out to the left as the info panel comes in from the right.
        hideLevels(MainMenuView.leftTarget);
        showInfo();
    }
    void checkMenuButtonPress(MenuViewButton _button) {
        // Another menu view was chosen. The back button and normal background are removed, and
        // every panel except the one for the current state is deactivated, so only that step
        // remains when the view returns.
        if (_button.menuViewRoot != this.gameObject) {  // changing to another menu view
            hideBackButton();
            showBackground(false);
            switch (state) {
                case LevelMenuState.PartyList:
                    NGUITools.SetActive(levelScroll.gameObject, false);
                    NGUITools.SetActive(levelInfoRoot, false);
                    break;
                case LevelMenuState.LevelList:
                    NGUITools.SetActive(partyScroll.gameObject, false);
                    NGUITools.SetActive(levelInfoRoot, false);
                    break;
                case LevelMenuState.LevelInfo:
                    NGUITools.SetActive(partyScroll.gameObject, false);
                    NGUITools.SetActive(levelScroll.gameObject, false);
                    break;
            }
        } else {    // staying on this view - either returning from level or selecting already shown view
            // The same view was chosen again. Level info is shown again; on a deeper step the
            // press either restores a hidden back button or, if it is visible, acts as one back
            // press.
            if (state == LevelMenuState.LevelInfo) {
                showInfo();
            } else {
                showBackground(false);
            }
            if (state != LevelMenuState.PartyList) {
                if (!backButtonRoot.activeSelf) {
                    this.showBackButton();
                } else {
                    this.UI_backButtonPress();
                }
            }
        }
    }

    // background
    void showBackground(bool _show) {
        // fakeFloor and bgSprite are always set opposite each other: true shows the floor used
        // behind level info, false shows the normal background.
        NGUITools.SetActive(this.fakeFloor, _show);
        NGUITools.SetActive(this.bgSprite, !_show);
    }

    /* UI BUTTON EVENTS ***************************************************************************/
    public void UI_backButtonPress() {
        // Moves back one step. Info returns to the level list; the level list slides out to the
        // right and the parties slide back in; on the party list nothing happens.
        switch (state) {
            case LevelMenuState.LevelInfo:
                hideInfo();
                showLevels();
                break;
            case LevelMenuState.LevelList:
                hideLevels(MainMenuView.rightTarget);
                showParties();
                break;
            case LevelMenuState.PartyList:
                break;
        }
    }
    /// <summary>
    /// Fires goToLevelEvent directly, without the energy check done by UI_playButtonPress.
    /// </summary>
    public static void simulateGoToSelectedLevel() {
        if (goToLevelEvent != null) { goToLevelEvent(); }
    }
    public void UI_playButtonPress() {
        // Without energy, goToLevelEvent (which hides the info) is skipped, so the view stays on
        // level info.
        if (Energy.hasEnergy()) {
            // Subscribers include hideInfo, added in Start.
            if (goToLevelEvent != null) { goToLevelEvent(); }
        } else {
            Energy.dispatchOutOfEnergy();
        }
    }

    /* GENERAL LEVEL METHODS  **************************************************************/
    // remove all currently loaded levels
    void clearCurrentLevels() {
        // Destroys the filler widgets and level cards, then empties both lists. Unity destroys the
        // objects at the end of the frame, but the lists are empty at once.
        LevelListItem3 levelCard;
        if (this.scrollFillers != null) {
            for (int i = scrollFillers.Count - 1; i >= 0; i--) {
                UnityEngine.Object.Destroy(scrollFillers[i].gameObject);
            }
            scrollFillers.Clear();
        }
        for (int i = levelCards.Count - 1; i >= 0; i--) {
            levelCard = levelCards[i];
            GameObject.Destroy(levelCard.gameObject);
        }
        levelCards.Clear();
    }

    /* PARTY METHODS  **************************************************************/
    // load party cards and cards
    void loadPartyCards(List<LevelParty> _parties) {
        // Party cards are built once; later calls return straight away and keep the existing
        // cards.
        if (partyCards.Count > 0) { return; }
        partyScroll.ResetPosition();
        int partyCount = _parties.Count;
        LevelParty party;

        for (int i = 0; i < partyCount; i++) {
            party                           = _parties[i];
            // The first party gets the daily card type. The list needs at least one party, because
            // index 0 is read just below.
            LevelPartyCard card             = createPartyCard(party, i == 0);
            this.partyCards.Add(card.gameObject);
        }
        this.dailyPartyCard                 = partyCards[0].gameObject.GetComponent<LevelPartyCardDaily>();
        partyGrid.Reposition();
        partyScroll.ResetPosition();
        // Focus runs 0.1 s later, after the grid has been repositioned.
        scrollCheckTimer.setTimer(0.1f, focusLastParty);

        // The colour shuffle plays only on the first build during this view's life.
        if (!this.isIntroColorShuffleShown) {
            isIntroColorShuffleShown          = true;
            for (int i = this.partyCards.Count-1; i >= 0; i--) {
                LevelPartyCard card = this.partyCards[i].GetComponent<LevelPartyCard>();
                card.colorShuffleAnimation("Jump 'n' Run Party!");
            }
        }

        if (partyMenuShownEvent != null) { partyMenuShownEvent(); }
    }

    /// <summary>
    /// generated selects LevelPartyCardDaily over the plain LevelPartyCard. Both are parented to
    /// the party grid and bound to the party scroll view.
    /// </summary>
    LevelPartyCard createPartyCard(LevelParty p, bool generated) {
        LevelPartyCard card = null;
        if (generated) {
            card = LevelPartyCardDaily.create(p, this.partyGrid.transform, partyScroll);
        } else {
            card = LevelPartyCard.create(p, this.partyGrid.transform, partyScroll);
        }
        return card;
    }
    bool isIntroColorShuffleShown;

    /* LEVEL METHODS ******************************************************************/
    // load level cards for a party into the grid
    void loadLevelCards(List<Leveldefinition> _levels) {
        // Raised before the active check, so listeners hear of the level list even when no cards
        // are rebuilt.
        if (showLevelListEvent != null) { showLevelListEvent(); }
        if (!this.gameObject.activeSelf) { return; }
        this.levelScroll.ResetPosition();
        this.clearCurrentLevels();
        Leveldefinition level;
        int levelCount                  = _levels.Count;
        for (int i = 0; i < levelCount; i++) {
            level                       = _levels[i];
            LevelListItem3 newLevelCard = LevelListItem3.create(level, this.levelGrid.transform, levelScroll);
            // Generated levels get an extra LevelListItem3UpdateDaily component that points back
            // at their card.
            if (level.generated) {
                LevelListItem3UpdateDaily updateScript 
                                        = newLevelCard.gameObject.AddComponent<LevelListItem3UpdateDaily>();
                updateScript.myItem     = newLevelCard;
            }
            this.levelCards.Add(newLevelCard);
        }
        // Short lists are padded to six rows with empty widgets; for 4 levels, 6 - 4 = 2 fillers
        // are added.
        const int showMinimumCards  = 6;
        if (levelCount < showMinimumCards) {
            int fillerCardAmount    = showMinimumCards - levelCount;
            if (this.scrollFillers == null) { this.scrollFillers = new List<UIWidget>(fillerCardAmount); }
            for (int i = fillerCardAmount-1; i >= 0; i--) {
                UIWidget fillerWidget       = levelGrid.gameObject.AddChild<UIWidget>();
                fillerWidget.height         = CARD_HEIGHT_LEVEL;
                this.scrollFillers.Add(fillerWidget);
            }
        }
        this.levelGrid.Reposition();
        this.levelScroll.ResetPosition();
        // Focus waits 0.1 s, after the grid and scroll view are reset.
        scrollCheckTimer.setTimer(0.1f, focusLevelScrollToLastPlayed);
    }

    /* BACKBUTTON METHODS ******************************************************************/
    void hideBackButton() {
        // remove the cancel callback
        BackStack.cancelCurrentCallback();
        NGUITools.SetActive(this.backButtonRoot, false);
        if (backButtonHiddenEvent != null) { backButtonHiddenEvent(); }
    }
    void showBackButton() {
        // Pairs with hideBackButton, so the BackStack callback and the visible button appear and
        // disappear together.
        BackStack.addCallback(this.UI_backButtonPress);
        NGUITools.SetActive(this.backButtonRoot, true);
        if (backButtonShownEvent != null) { backButtonShownEvent(); }
    }

    // snap to a party
    void focusLastParty() {
        float percentFocused                    = 0f;
        LevelParty lastParty                    = LevelPlayData.lastSelectedParty;
        int maximumCardIndex                    = this.partyCards.Count;
        int maximumCardReverseIndex             = maximumCardIndex - 1;
        int chosenScrollIndex                   = -1;
        LevelPartyCard pc;
        // Searches from the last card to the first and flashes the card of
        // LevelPlayData.lastSelectedParty; objects without a LevelPartyCard are skipped.
        for (int i = maximumCardReverseIndex; i >= 0; i--) {
            pc                                  = this.partyCards[i].GetComponent<LevelPartyCard>();
            if (pc != null && pc.party == lastParty) {
                pc.flasher.flash();
                chosenScrollIndex               = i;
                break;
            }
        }
    }

    /* DIRECT LEVEL SELECTION -> GAMEPLAY **************************************************/
    void focusLevelScrollToLastPlayed() { // 0f = first, 1f = last
        this.levelScroll.ResetPosition();
        float percentFocused                = 0f;
        Leveldefinition lastLevel           = LevelPlayData.lastLoadedLevel;
        int maximumCardIndex                = this.levelCards.Count;
        int maximumCardReverseIndex         = maximumCardIndex - 1;
        int chosenScrollIndex               = -1;
        LevelListItem3 lc;
        // Searches from the end; the first match found there is used.
        for (int i = maximumCardReverseIndex; i >= 0; i--) {
            lc                              = this.levelCards[i];
            if (lc != null && lc.definition == lastLevel) {
                lc.flasher.flash();
                chosenScrollIndex           = i;
                break;
            }
        }
        // The scroll position is the card's fraction of the list: with 5 cards and a match at
        // index 2, 2 / 4 = 0.5. With one card or no match the fraction stays 0, the top.
        if (chosenScrollIndex > -1 && maximumCardReverseIndex > 0) {
            percentFocused                  = chosenScrollIndex / (float)maximumCardReverseIndex;
        }
        // When the content needs no vertical scrolling, the list stays at the top.
        if (!this.levelScroll.shouldMoveVertically) { percentFocused = 0f; }
        this.levelScroll.SetDragAmount(0f, percentFocused, false);
    }

    void resetLevelScroll() {
        this.levelScroll.ResetPosition();
    }

    /* ANIMATION METHODS ************************************************************/
    /// <summary> show the menu root and change the remaining view to the state described by LevelMenuState </summary>
    public void show() {
        // Re-activates the view and restores the panel that belongs to the stored state.
        NGUITools.SetActive(gameObject, true);
        switch (state) {
            case LevelMenuState.PartyList:
                if (partyMenuShownEvent != null) { partyMenuShownEvent(); }
                NGUITools.SetActive(partyScroll.gameObject, true);
                focusLastParty(); // handles moving to the last party selected
                break;
            case LevelMenuState.LevelList:
                NGUITools.SetActive(levelScroll.gameObject, true);
                resetLevelScroll();
                // Deeper steps register UI_backButtonPress with BackStack again, so back leads up
                // one step.
                BackStack.addCallback(UI_backButtonPress);
                break;
            case LevelMenuState.LevelInfo: // check if we just did a party unlock - if so show that first
                /* check unlock first
                    - if we have not seen it
                    - then start a unlock effect on party
                */
                if (LevelPlayData.lastUnlockedParty != null &&
                        LevelPlayData.lastUnlockedParty != LevelPlayData.lastUnlockDisplayedParty) {
                    this.hideInfo();
                    this.showParties();
                    LevelPartyCard.displayUnlockEffectsForParty(LevelPlayData.lastUnlockedParty);
                }
                /* check party theme next
                        if the last shown party is the same as the last selected
                */
                else if (this.lastDisplayedParty == LevelPlayData.lastSelectedParty) {
                    hideInfo();
                    showLevels();
                    // Refocuses only when the level loaded last differs from the one picked by
                    // hand in onLevelSelected.
                    if (this.lastManuallySelectedLevel != LevelPlayData.lastLoadedLevel) { 
                        this.focusLevelScrollToLastPlayed(); 
                    }
                    BackStack.addCallback(UI_backButtonPress);
                } else {
                //  everything else - set up standard show info states
                    this.hideInfo();
                    this.showLevels();
                    // A different party was played, so it becomes lastDisplayedParty and its level
                    // cards are rebuilt.
                    lastDisplayedParty          = LevelPlayData.lastSelectedParty;
                    loadLevelCards(LevelPlayData.lastSelectedParty.levels);
                    BackStack.addCallback(UI_backButtonPress);

                }
                break;
        }
    }
    void showDailyParty() {
        // Shows or hides the daily card, then repositions the grid and resets the scroll so the
        // remaining cards close up.
        NGUITools.SetActive(this.dailyPartyCard.gameObject, LevelData.shouldShowDailyParty());
        this.partyGrid.Reposition();
        this.partyScroll.ResetPosition();
    }

    /* PARTY LIST METHODS */
    void showParties() {
        // Re-enables the dragging that hideParties turned off.
        partyScrollDrag.enabled         = true;
        state                           = LevelMenuState.PartyList;
        UIColors.setMainTheme();
        NGUITools.SetActive(this.partyScroll.gameObject, true);
        showDailyParty();
        GameObject target               = partyGrid.gameObject;
        // Slides to x = 0 while keeping the grid's current y and z.
        Vector3 v3                      = new Vector3(0f, target.transform.localPosition.y, target.transform.localPosition.z);
        enterFromSide.Remove("position");
        enterFromSide.Add("position",   v3);
        iTween.MoveTo(target,           enterFromSide);
        focusLastParty();
        if (partyMenuShownEvent != null) { partyMenuShownEvent(); }
        if (viewChangedEvent     != null) { viewChangedEvent();     }
    }
    void hideParties(Vector3 _defaultExitTarget) {
        partyScrollDrag.enabled         = false;
        GameObject target               = partyGrid.gameObject;
        // Only the x of the given target is used; y and z stay as they are, so the grid slides
        // horizontally.
        Vector3 vExitTarget             = new Vector3(   _defaultExitTarget.x, target.transform.localPosition.y, target.transform.localPosition.z);
        exitToSide.Remove("position");
        exitToSide.Add("position",      vExitTarget);
        exitToSide["oncompleteparams"]  = target;
        iTween.MoveTo(target,           exitToSide);
    }
    /* END PARTY LIST METHODS */

    /* LEVEL LIST METHODS */
    void showLevels(Vector3? _forcedStartLocation = null) {
        UIColors.setPartyTheme(LevelPlayData.lastSelectedParty);
        state                           = LevelMenuState.LevelList;
        NGUITools.SetActive(this.levelScroll.gameObject, true);
        GameObject target               = levelGrid.gameObject;
        // A given start location moves the grid there first, so it slides in from that side.
        // Without one it moves from wherever it is, such as where hideLevels left it.
        if (_forcedStartLocation.HasValue) {
            target.transform.localPosition = _forcedStartLocation.Value;
        }
        Vector3 v3                      = new Vector3(0f, target.transform.localPosition.y, target.transform.localPosition.z);
        enterFromSide.Remove("position");
        enterFromSide.Add("position",   v3);
        iTween.MoveTo(target,           enterFromSide);
        LevelListItem3.pingLastLevelCard();
        if (viewChangedEvent     != null) { viewChangedEvent();     }
    }
    void hideLevels(Vector3 _defaultExitTarget) {
        GameObject target               = levelGrid.gameObject;
        Vector3 vExitTarget             = new Vector3(   _defaultExitTarget.x, target.transform.localPosition.y, target.transform.localPosition.z);
        exitToSide.Remove("position");
        exitToSide.Add("position",      vExitTarget);
        exitToSide["oncompleteparams"]  = target;
        iTween.MoveTo(target,           exitToSide);
    }
    /* END LEVEL LIST METHODS */

    void showInfo() {
        state                           = LevelMenuState.LevelInfo;
        showBackground(true);
        NGUITools.SetActive(this.levelInfoRoot, true);
        // Challenge views are parented to the info panel while it is shown; hideInfo sets this
        // back to null.
        ChallengeView.viewParent        = this.levelInfoRoot.transform;
        if (showInfoEvent     != null) { showInfoEvent();     }
        GameObject target               = levelInfoRoot.gameObject;
        // The end position is captured before the panel jumps to rightTarget, so the panel keeps
        // its y and z as it slides in from the right.
        Vector3 v3                      = new Vector3(0f, target.transform.localPosition.y, target.transform.localPosition.z);
        enterFromSide.Remove("position");
        enterFromSide.Add("position",   v3);

        target.transform.localPosition  = MainMenuView.rightTarget;
        iTween.MoveTo(target,          enterFromSide);
        if (viewChangedEvent     != null) { viewChangedEvent();     }
    }
    void hideInfo() {
        showBackground(false);
        ChallengeView.viewParent        = null;
        GameObject target               = levelInfoRoot.gameObject;
        // Level info always leaves to the right, the side it enters from.
        Vector3 vExitTarget             = new Vector3(   MainMenuView.rightTarget.x, target.transform.localPosition.y, target.transform.localPosition.z);
        exitToSide.Remove("position");
        exitToSide.Add("position",      vExitTarget);
        exitToSide["oncompleteparams"]  = target;
        iTween.MoveTo(target,           exitToSide);
        if (hideInfoEvent != null) { hideInfoEvent(); }
    }
    /* END ANIMATION HELPERS **********************************************************/

    void updateTheme() {
        // Header and footer backgrounds, the info edge and the title line take the surface colour;
        // edges take the edge colour and labels the text colour.
        Color headerTop         = UIColors.surface;
        Color center            = UIColors.background;
        Color text              = UIColors.onSurface;
        Color edge              = UIColors.edge;

        headerBGSprite.color    = headerTop;
        headerEdgeSprite.color  = edge;
        centerBGSprite.color    = center;
        
        footerBGSprite.color    = headerTop;
        footerEdgeSprite.color  = edge;
        levelInfoEdge.color     = headerTop;
        levelInfoTitleLine.color= headerTop;
        for (int i = labels.Length - 1; i >= 0; i--) {
            labels[i].color     = text;
        }
    }
} // end script
