/*
 * In-game HUD for coins and elapsed time, driven by static game events. It stays hidden until
 * gameStarted activates it, and hides again on restart, completion, death or level exit. The
 * dev-options events switch it between this live mode and a hidden mode. In hidden mode its
 * handlers are detached, its children are off and debugCollider is enabled.
 */
using UnityEngine;

public class TempIngameUi : MonoBehaviour
{
    [SerializeField]
    private UILabel coinsLabel;
    [SerializeField]
    private UILabel timeLabel;

    public AnimationCurve coinsBounce;
    FpsCounter fps;

    public Color fromColor;
    public Color toColor;

    public Collider debugCollider;
    public UIEventTrigger debugButton;
    public GameObject debugUiGO;

    private void Awake()
    {
        DevOptionsHideIngameUi.enableIngameUi += showIngameUI;
        DevOptionsHideIngameUi.disableIngameUi += hideIngameUi;

        Game.trackLoaded += onTrackLoaded;
        Game.gameStarted += onGameStart;
        Game.trackRestartEvent += onTrackreset;
        Game.trackComplete += onTrackComplete;
        Game.levelWillExitEvent += onLevelExit;

        Coin.pickupEvent += onCoinPickup;

        DeathCondition.deathConditionTriggered += onDie;

        // Starts hidden; onGameStart shows it.
        onLevelExit();
    }

    public void showIngameUI()
    {
        debugCollider.enabled = false;

        Game.trackLoaded += onTrackLoaded;
        Game.gameStarted += onGameStart;
        Game.trackRestartEvent += onTrackreset;
        Game.trackComplete += onTrackComplete;
        Game.levelWillExitEvent += onLevelExit;

        Coin.pickupEvent += onCoinPickup;

        DeathCondition.deathConditionTriggered += onDie;

        // Like Awake, this ends hidden until the next gameStarted.
        onLevelExit();
    }

    public void hideIngameUi()
    {
        Game.trackLoaded -= onTrackLoaded;
        Game.gameStarted -= onGameStart;
        Game.trackRestartEvent -= onTrackreset;
        Game.trackComplete -= onTrackComplete;
        Game.levelWillExitEvent -= onLevelExit;
        
        Coin.pickupEvent -= onCoinPickup;
        
        DeathCondition.deathConditionTriggered -= onDie;

        // Keeps this object active but turns all its children off, so the labels vanish while this
        // component and debugCollider remain.
        NGUITools.SetActiveSelf(gameObject, true);
        NGUITools.SetActiveChildren(gameObject, false);

        debugCollider.enabled = true;
    }

    public void onHiddenButton()
    {
        // Pausing only works in the playing state; it toggles Time.timeScale between 0 and 1, with
        // Mathf.Approximately guarding the float compare.
        if (GamePause.currentState != GamePause.playing)
        {
            return;
        }

        if (Mathf.Approximately(Time.timeScale, 0))
        {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 0;
        }
    }

    private void onTrackLoaded()
    {
        timeLabel.text = string.Empty;
    }

    private void onGameStart()
    {
        coinsLabel.text = string.Empty;

        setCoinsLabel();

        NGUITools.SetActive(this.gameObject, true);
    }

    private void setCoinsLabel()
    {
        // Shows, e.g., "3/12" from the collected and total coin counts in LevelPlayData.
        coinsLabel.text = LevelPlayData.coinsCollected + "/" + LevelPlayData.coinsInLevel;
    }

    private void onTrackreset()
    {
        setCoinsLabel();

        timeLabel.text = string.Empty;
        coinsLabel.text = string.Empty;

        onLevelExit();
    }

    private void onTrackComplete(float _time)
    {
        onLevelExit();
    }

    private void onDie( DeathCondition.DeathStyle _deathStyle )
    {
        onLevelExit();
    }

    private void onLevelExit()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    private float lastTextUpdate;
    private float minUpdateDelay = 0.1f;

    private void Update()
    {
        // Refreshes the timer text at most every 0.1 s of Time.time; since Time.time is scaled,
        // the label freezes while timeScale is 0.
        if (lastTextUpdate + minUpdateDelay < Time.time)
        {
            timeLabel.text = StopWatch.getTimeStringShort();
            lastTextUpdate = Time.time;
        }
    }

    private void onCoinPickup()
    {
        setCoinsLabel();

        // A 0.3 s scale tween from 1 to 2, shaped by coinsBounce and restarted on every pickup,
        // runs alongside a colour tween from fromColor to toColor.
        TweenScale tween = UITweener.Begin<TweenScale>(coinsLabel.gameObject, 0.3f);
        tween.from = Vector3.one;
        tween.to = Vector3.one * 2;

        tween.ResetToBeginning();
        tween.animationCurve = coinsBounce;
        tween.PlayForward();

        TweenColor t = UITweener.Begin<TweenColor>(coinsLabel.gameObject, 0.3f);
        t.animationCurve = coinsBounce;
        t.from = fromColor;
        t.to = toColor;
    }

    private void OnDestroy()
    {
        // Mirrors every subscription, so the static events stop calling into a destroyed object.
        DevOptionsHideIngameUi.enableIngameUi -= showIngameUI;
		DevOptionsHideIngameUi.disableIngameUi -= hideIngameUi;

		Game.trackLoaded -= onTrackLoaded;
		Game.gameStarted -= onGameStart;
		Game.trackRestartEvent -= onTrackreset;
		Game.trackComplete -= onTrackComplete;
		Game.levelWillExitEvent -= onLevelExit;
		
		Coin.pickupEvent -= onCoinPickup;
		
		DeathCondition.deathConditionTriggered -= onDie;
    }
}
