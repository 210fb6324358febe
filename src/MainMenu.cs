/*
 * Boots the menu scene in two phases. Awake sets the theme, the static UI references and the
 * display size, and starts ValvorioAdSystem, ValvorioEveryPlay and GearInventory. continueInit
 * runs once GearInventory reports completion, initializes each view and hooks level entry and
 * exit. Entering a level waits for the transition fade to finish, then sets the level, hides the
 * menu and raises exitMenu, while a level exit raises enterMenu and shows the main menu again.
 * isInitialized and isInitializedEvent tell other code when the second phase is done.
 */
using System;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public static GameObject coinsPositionObject { get; private set; }
    public void testAd()
    {
        ValvorioAdSystem.show();
    }
    [SerializeField] private MainMenuView mainMenuView;
    [SerializeField] private PauseView pauseView;
    [SerializeField] private IntroView introView;
    [SerializeField] private VictoryView victoryView;
    [SerializeField] private FailView failView;
    [SerializeField] private ChallengeView challengeView;
    [SerializeField] private TransitionPanel transitionPanel;
    [SerializeField] private StoreView storeView;
    [SerializeField] private GameObject menuContainer;
    [SerializeField] private GameObject coinPosition;
    [SerializeField] private GameObject uiRoot;

    [SerializeField] private OptionsView optionsView;
    public static GameObject uiRootObject { get; private set; }

    public static bool isInitialized { get; private set; }
    public static event Action isInitializedEvent;

    private void Awake()
    {
        UIColors.setMainTheme();

        coinsPositionObject = coinPosition;
        uiRootObject = uiRoot;
        DisplaySize.instance.uiRoot = uiRoot.GetComponent<UIRoot>();
        DisplaySize.instance.CalculateSize();

        ValvorioAdSystem.initialize();
        ValvorioEveryPlay.initialize();
        GearInventory.initialize();

        GearInventory.initializationCompleteEvent -= continueInit;
        GearInventory.initializationCompleteEvent += continueInit;
    }

    private void continueInit()
    {
        GetRandomGear.Initialize();
        PauseView.initialize(pauseView);
        VictoryView.initialize(victoryView);
        FailView.initialize(failView);
        IntroView.initialize(introView);
        ChallengeView.initialize(challengeView);
        TransitionPanel.initialize(transitionPanel);
        StoreView.initialize(storeView);
        OptionsView.initialize(optionsView);

        MainMenuView.goToLevelEvent += waitForFadeToFinish;
        Game.levelWillExitEvent += returnToMain;

        isInitialized = true;
        if (isInitializedEvent != null)
        {
            isInitializedEvent();
        }
    }

    private void waitForFadeToFinish()
    {
        // Arms goToGamePhase for the next fade completion; removing first keeps a repeated level
        // event from adding it twice.
        TransitionPanel.fadeCompleteEvent -= goToGamePhase;
        TransitionPanel.fadeCompleteEvent += goToGamePhase;
    }

    private void goToGamePhase()
    {
        // Unsubscribing makes the handler one-shot, so later fades do not set the level again.
        TransitionPanel.fadeCompleteEvent -= goToGamePhase;
        Game.setLevel(LevelPlayData.lastSelectedLevel);
        NGUITools.SetActive(mainMenuView.gameObject, false);
        if (exitMenu != null)
        {
            exitMenu();
        }
        NGUITools.SetActive(menuContainer, false);
    }

    private static string makeAmountString(int _value)
    {
        // Zero and negative values both read "0": 5 gives "+5" and -2 gives "0".
        if (_value > 0)
        {
            return "+" + _value;
        }
        else
        {
            return "0";
        }
    }

    public void returnToMain()
    {
        if (enterMenu != null)
        {
            enterMenu();
        }
        NGUITools.SetActive(menuContainer, true);
        mainMenuView.show();
    }

    public static event Action enterMenu;
    public static event Action exitMenu;

    private void OnDestroy()
    {
        // Cleared so isInitialized reads false again once this menu is gone.
        isInitialized = false;
        GearInventory.initializationCompleteEvent -= continueInit;
        MainMenuView.goToLevelEvent -= waitForFadeToFinish;
        Game.levelWillExitEvent -= returnToMain;
        TransitionPanel.fadeCompleteEvent -= goToGamePhase;
    }
}
