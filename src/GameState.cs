/*
 * Tracks the top-level game state across menu and level transitions. MainState and its transitions
 * are driven by menu events and a one-shot level-start callback.
 */
using UnityEngine;

public static class GameState
{
	public enum MainState
	{
		Limbo,
		Menu,
		LimboToLevel,
		InGame,
		LimboToMenu
	}
	public static MainState main { get; private set; }

	

	public static void initialize()
	{
		
		// Limbo is the default value, so only the first call proceeds.
		if(main != MainState.Limbo)
		return;
		
		main = MainState.Menu;
		
		
		// Removing before adding keeps a handler from being subscribed twice.
		MainMenu.exitMenu -= onExitMenu;
		MainMenu.exitMenu += onExitMenu;
		MainMenu.enterMenu -= onEnterMenu;
		MainMenu.enterMenu += onEnterMenu;
	}

	static void onExitMenu()
	{
		BackStack.clearAllCallbacks();
		
		main = MainState.LimboToLevel;
		
		Game.gameStarted -= onLevelStartOneTime;
		Game.gameStarted += onLevelStartOneTime;
	}

	static void onLevelStartOneTime()
	{
		// Unsubscribes itself, so only the first game start after leaving the menu sets InGame.
		Game.gameStarted -= onLevelStartOneTime;
		main = MainState.InGame;
	}
	
	static void onEnterMenu()
	{
		BackStack.clearAllCallbacks();
		BackStack.activateForcedCooldown();
		//go at once to menu, no need for limbo
		main = MainState.Menu;
	}
}
