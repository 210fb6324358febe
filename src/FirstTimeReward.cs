using System;
using UnityEngine;

/// <summary>
/// Free gift box shown when a first-party track is left after its first finish. The box
/// (SlotMachineRewardBox) unlocks one locked item of the category nextReward picks; closing the
/// box removes the screen and runs onContinueAction.
/// </summary>
public static class FirstTimeReward
{
	private const string PREFAB_PATH = "FirstTimeReward";

	/// <summary>
	/// The finished track's number: 1 gives body wear, 2 face wear, anything else head wear.
	/// </summary>
	public static int nextReward;
	public static Action onContinueAction;

	private static GameObject view;

	public static void show()
	{
		GameObject prefab = (GameObject)Resources.Load(PREFAB_PATH);
		view = NGUITools.AddChild(MainMenu.uiRootObject, prefab);

		SlotMachineRewardBox.boxClosed -= onBoxClosed;
		SlotMachineRewardBox.boxClosed += onBoxClosed;
	}

	private static void onBoxClosed()
	{
		SlotMachineRewardBox.boxClosed -= onBoxClosed;

		view.SafeDestroy();
		view = null;

		if (onContinueAction != null)
		{
			onContinueAction();
		}
	}
}
