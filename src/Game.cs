using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Level controller on the first scene's object beside MainMenu. It loads the selected level and a
/// fresh runner, starts the run on the first touch, ends it at the goal or on a death, and handles
/// retries, restarts, direct level changes and the way back to the menu.
/// </summary>
public class Game : MonoBehaviour
{
	/// <summary>
	/// The runner scene (a RunnerSetupObject at its root, with the follow camera below it); the
	/// level editor loads the same scene. A copy is loaded on every track load, so each try gets a
	/// new player at the spawn marker.
	/// </summary>
	private const string RUNNER_SCENE = "runner";
	private const string LEVELS_PATH = "Levels/";
	private const string GOAL_OBJECT_NAME = "GoalObject";
	private const int BALL_DEATH_PARTICLES_COUNT = 2;
	private const int SINGLE_COLOR_PARTICLES_COUNT = 10;

	public static Game Instance { get; private set; }

	/// <summary>
	/// True while a Game exists. Without one (the level editor scene) the runner starts at once.
	/// </summary>
	public static bool initialized { get; private set; }
	public static bool paused { get; internal set; }
	/// <summary>
	/// True from the first touch until the goal, a death or leaving the track.
	/// </summary>
	public static bool running { get; private set; }

	/// <summary>
	/// Curved-world shader values read by Curver; the defaults leave the track straight.
	/// </summary>
	public static Vector4 curvature;
	public static float distance;

	/// <summary>
	/// Runs when a level is left for the menu, then is cleared. The reward views it may hold return
	/// to the menu themselves through their onContinueAction.
	/// </summary>
	public static Action exitLevelAction = showNag;

	public static event Action gameStarted;
	public static event Action trackLoaded;
	public static event Action trackLoadedFirstTimeEvent;
	public static event Action postLevelLoadedEvent;
	public static event Action trackRestartEvent;
	public static event Action cleanRestartEvent;
	public static event Action restartAndKillEvent;
	public static event Action levelWillExitEvent;
	public static event Action receiveStarAwardEvent;
	public static event Action<float> trackComplete;
	public static event Action<LevelParty, Leveldefinition> directLevelChangeEvent;

	/// <summary>
	/// Optional in-run hold-to-restart button. Holding it is the restart confirmation; a full hold
	/// restarts the track.
	/// </summary>
	[SerializeField] private PressAndHoldButton restartButton;
	/// <summary>
	/// The run's HUD: coins, time, title, pause and hold-to-restart buttons.
	/// </summary>
	[SerializeField] private GameObject ingameUi;

	private Leveldefinition currentDefinition;
	private Level currentLevel;
	private bool inLevel;
	private bool waitingForStart;
	private bool restartConfirmation;
	private float goalZ;

	public static void setLevel(Leveldefinition _level)
	{
		Instance.startLevel(_level);
	}

	public static void showNag()
	{
		// No nag screen exists in the game, so the default exit action shows nothing.
	}

	private void Awake()
	{
		Instance = this;
		initialized = true;

		// The level editor adds these itself when no Game exists (FloorSceneLevel).
		gameObject.AddComponent<TimeFreeze>();
		OnRenderObjectTest.Initialize();

		GamePause.resetToPlaying();

		// Runs before any Start, so MainMenuView finds the play data listening. It also comes
		// before Game's own skip handler, which changes the selected level.
		LevelPlayData.init();
		GameState.initialize();

		PauseView.preRestartEvent -= GamePause.resetToPlaying;
		PauseView.preRestartEvent += GamePause.resetToPlaying;
		PauseView.restartSelectedEvent -= restartAndKill;
		PauseView.restartSelectedEvent += restartAndKill;
		PauseView.quitSelectedEvent -= leaveToMenu;
		PauseView.quitSelectedEvent += leaveToMenu;

		DeathCondition.deathConditionTriggered -= onDeath;
		DeathCondition.deathConditionTriggered += onDeath;

		VictoryView.menuChosenEvent -= leaveToMenu;
		VictoryView.menuChosenEvent += leaveToMenu;
		VictoryView.nextChosenEvent -= onNextChosen;
		VictoryView.nextChosenEvent += onNextChosen;
		VictoryView.retryChosenEvent -= restartLevel;
		VictoryView.retryChosenEvent += restartLevel;
		FailView.menuChosenEvent -= leaveToMenu;
		FailView.menuChosenEvent += leaveToMenu;
		FailView.retryChosenEvent -= restartTrack;
		FailView.retryChosenEvent += restartTrack;
		EnergyView.menuChosenEvent -= leaveToMenu;
		EnergyView.menuChosenEvent += leaveToMenu;

		LevelSkip.skipConfirmedEvent -= onSkipConfirmed;
		LevelSkip.skipConfirmedEvent += onSkipConfirmed;

		GamePause.paused.onEnterEvent -= onPauseEntered;
		GamePause.paused.onEnterEvent += onPauseEntered;
		GamePause.playing.onEnterEvent -= onPlayingEntered;
		GamePause.playing.onEnterEvent += onPlayingEntered;

		if (restartButton != null)
		{
			restartButton.pressStartedEvent += onRestartPressStarted;
			restartButton.pressEndedEvent += onRestartPressEnded;
			if (restartButton.fullPressEvent == null)
			{
				restartButton.fullPressEvent = new UnityEngine.Events.UnityEvent();
			}
			restartButton.fullPressEvent.AddListener(restartAndKill);
		}
	}

	/// <summary>
	/// After every Awake of the scene, so the quality presets find the level colour materials.
	/// </summary>
	private void Start()
	{
		RunnerQuality.create();
		Curver.Create();
		TombStone.Init();
		BallDeathParticles.initPool(BALL_DEATH_PARTICLES_COUNT);
		DeathParticlesSingleColor.initPool(SINGLE_COLOR_PARTICLES_COUNT);
		LightningParticles.Init();
	}

	private void OnDestroy()
	{
		PauseView.preRestartEvent -= GamePause.resetToPlaying;
		PauseView.restartSelectedEvent -= restartAndKill;
		PauseView.quitSelectedEvent -= leaveToMenu;
		DeathCondition.deathConditionTriggered -= onDeath;
		VictoryView.menuChosenEvent -= leaveToMenu;
		VictoryView.nextChosenEvent -= onNextChosen;
		VictoryView.retryChosenEvent -= restartLevel;
		FailView.menuChosenEvent -= leaveToMenu;
		FailView.retryChosenEvent -= restartTrack;
		EnergyView.menuChosenEvent -= leaveToMenu;
		LevelSkip.skipConfirmedEvent -= onSkipConfirmed;
		GamePause.paused.onEnterEvent -= onPauseEntered;
		GamePause.playing.onEnterEvent -= onPlayingEntered;

		if (restartButton != null)
		{
			restartButton.pressStartedEvent -= onRestartPressStarted;
			restartButton.pressEndedEvent -= onRestartPressEnded;
			if (restartButton.fullPressEvent != null)
			{
				restartButton.fullPressEvent.RemoveListener(restartAndKill);
			}
		}

		if (Instance == this)
		{
			Instance = null;
			initialized = false;
			running = false;
		}
	}

	private void Update()
	{
		if (waitingForStart && !paused && isTouchBegan())
		{
			startRun();
		}
		else if (running && RunnerPlayer.zPosition >= goalZ)
		{
			completeTrack();
		}
	}

	private static bool isTouchBegan()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).phase == TouchPhase.Began)
			{
				return true;
			}
		}
		return false;
	}

	public bool isDoingRestartConfirmation()
	{
		return restartConfirmation;
	}

	/// <summary>
	/// Leaves the level for the menu at once: listeners tear down on levelWillExitEvent, then the
	/// track is unloaded. Does nothing outside a level.
	/// </summary>
	public void returnToMenu()
	{
		if (!inLevel)
		{
			return;
		}
		inLevel = false;

		StopAllCoroutines();
		GamePause.resetToPlaying();
		stopRun();

		if (levelWillExitEvent != null)
		{
			levelWillExitEvent();
		}

		unloadTrack();
		TombStone.clear();
		Tips.hide();
	}

	/// <summary>
	/// A menu choice in a level. The pending exit action runs first; the default (the nag) and no
	/// action go on to the menu at once.
	/// </summary>
	private void leaveToMenu()
	{
		if (!inLevel)
		{
			return;
		}

		GamePause.resetToPlaying();
		stopRun();

		Action action = exitLevelAction;
		exitLevelAction = null;

		if (action == null || action == new Action(showNag))
		{
			if (action != null)
			{
				action();
			}
			// A frame later, so the view that asked (the pause view pops its back-key callback
			// after raising quit) has closed before the menu pushes its own.
			StartCoroutine(returnToMenuNextFrame());
		}
		else
		{
			// The menu comes when the reward view closes; the run's HUD goes now, as it does on
			// the way to the menu, so nothing of the run can be pressed under the view.
			NGUITools.SetActive(ingameUi, false);
			action();
		}
	}

	private IEnumerator returnToMenuNextFrame()
	{
		yield return null;
		returnToMenu();
	}

	private void startLevel(Leveldefinition _level)
	{
		currentDefinition = _level;
		inLevel = true;

		GamePause.resetToPlaying();
		TombStone.clear();

		if (cleanRestartEvent != null)
		{
			cleanRestartEvent();
		}

		beginLoad(true);
	}

	/// <summary>
	/// A new try of the same level after a death (the fail view checks the energy for it first).
	/// The spawn marker is placed while the old runner still exists:
	/// at the last checkpoint with the checkpoint boost, else at the level's spawn.
	/// </summary>
	private void restartTrack()
	{
		if (!inLevel)
		{
			return;
		}

		GamePause.resetToPlaying();

		if (trackRestartEvent != null)
		{
			trackRestartEvent();
		}

		if (BoostCheckPoint.isActive)
		{
			BoostCheckPoint.restoreToCheckpoint();
		}
		else
		{
			RunnerSetupObject.setToSpawn();
		}

		beginLoad(false);
	}

	/// <summary>
	/// A retry after a finish is a clean try, as a level start.
	/// </summary>
	private void restartLevel()
	{
		startLevel(currentDefinition);
	}

	/// <summary>
	/// A restart chosen during a run (pause menu restart, held restart button); the run ends as if
	/// crashed.
	/// </summary>
	private void restartAndKill()
	{
		if (!inLevel)
		{
			return;
		}

		if (restartAndKillEvent != null)
		{
			restartAndKillEvent();
		}
		restartTrack();
	}

	/// <summary>
	/// The victory view checks the energy for the next run before raising its choice.
	/// </summary>
	private void onNextChosen()
	{
		changeLevelDirectly(LevelData.findNextLevel(LevelPlayData.lastSelectedLevel));
	}

	private void onSkipConfirmed()
	{
		changeLevelDirectly(LevelData.findNextLevel(LevelPlayData.lastSelectedLevel));
	}

	/// <summary>
	/// Moves on to another level without the menu, selecting it as the menu would. After the last
	/// level there is nothing to move on to, so the level is left for the menu.
	/// </summary>
	private void changeLevelDirectly(Leveldefinition _next)
	{
		if (!inLevel)
		{
			return;
		}

		if (_next == null)
		{
			leaveToMenu();
			return;
		}

		LevelParty party = LevelData.findContainingParty(_next);

		if (directLevelChangeEvent != null)
		{
			directLevelChangeEvent(party, _next);
		}

		if (party != null && party != LevelPlayData.lastSelectedParty)
		{
			LevelParty.simulateSelection(party);
		}
		LevelListItem3.simulateSelection(_next);

		startLevel(_next);
	}

	private void beginLoad(bool _firstTime)
	{
		StopAllCoroutines();
		StartCoroutine(loadTrack(_firstTime));
	}

	private IEnumerator loadTrack(bool _firstTime)
	{
		stopRun();

		if (TransitionPanel.Instance != null)
		{
			Tips.show();
		}

		unloadTrack();
		// Destroys take effect at the end of the frame, so the new level's spawn marker and runner
		// never meet the old ones.
		yield return null;

		GameObject levelObject = ResourcesHelper.LoadAndInstantiate(LEVELS_PATH + currentDefinition.level, Vector3.zero, Quaternion.identity);
		currentLevel = levelObject.GetComponent<Level>();

		bool loaded = false;
		currentLevel.loadCompleteAction = () => { loaded = true; };
		while (!loaded)
		{
			yield return null;
		}

		Application.LoadLevelAdditive(RUNNER_SCENE);
		goalZ = findGoalZ();

		Tips.hide();

		if (trackLoaded != null)
		{
			trackLoaded();
		}

		if (_firstTime && trackLoadedFirstTimeEvent != null)
		{
			trackLoadedFirstTimeEvent();
		}

		if (postLevelLoadedEvent != null)
		{
			postLevelLoadedEvent();
		}

		waitingForStart = true;
	}

	/// <summary>
	/// The goal is the level's "GoalObject" (the game-end trigger). A level without one ends at its
	/// length.
	/// </summary>
	private float findGoalZ()
	{
		GameObject goal = GameObject.Find(GOAL_OBJECT_NAME);
		if (goal != null)
		{
			return goal.transform.position.z;
		}
		return currentLevel.transform.position.z + currentLevel.length;
	}

	private void unloadTrack()
	{
		RunnerSetupObject.destroy();
		LevelParent.clearLevelParent();

		if (currentLevel != null)
		{
			Destroy(currentLevel.gameObject);
			currentLevel = null;
		}
	}

	private void startRun()
	{
		waitingForStart = false;
		running = true;
		StopWatch.start();

		if (gameStarted != null)
		{
			gameStarted();
		}
	}

	private void stopRun()
	{
		StopWatch.stop();
		running = false;
		waitingForStart = false;
	}

	/// <summary>
	/// The play time goes to LevelPlayData first (it subscribed first), which checks the medals
	/// before the award event shows them.
	/// </summary>
	private void completeTrack()
	{
		running = false;
		StopWatch.recordCurrentTime();
		StopWatch.stop();

		if (trackComplete != null)
		{
			trackComplete(StopWatch.getRecordedTime());
		}

		if (receiveStarAwardEvent != null)
		{
			receiveStarAwardEvent();
		}
	}

	private void onDeath(DeathCondition.DeathStyle _style)
	{
		stopRun();
	}

	private void onPauseEntered()
	{
		if (running)
		{
			StopWatch.pause();
		}
	}

	private void onPlayingEntered()
	{
		if (running)
		{
			StopWatch.resume();
		}
	}

	private void onRestartPressStarted()
	{
		restartConfirmation = true;
	}

	private void onRestartPressEnded()
	{
		restartConfirmation = false;
	}
}
