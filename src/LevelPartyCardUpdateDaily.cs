/*
 * Lets any LevelPartyCard react to new generated levels the way the daily card does: it refreshes
 * both progress views of myCard and replays its color shuffle with the daily title, also after a
 * forced return from level info.
 */
using UnityEngine;

public class LevelPartyCardUpdateDaily : MonoBehaviour
{
    public LevelPartyCard myCard;

    private void Awake()
    {
        LevelData.generatedLevelsChanged += onDailyLevelsUpdated;
        MainMenuView.forceReturnFromLevelInfo += reFlash;
    }

    private void Start()
    {

    }

    private void onDailyLevelsUpdated()
    {
        myCard.refreshProgress(LevelPartyCard.ProgressIconOption.Level);
        myCard.refreshProgress(LevelPartyCard.ProgressIconOption.Medal);
        reFlash();
    }

    private void reFlash()
    {
        myCard.colorShuffleAnimation(LevelPartyCardDaily.DAILY_UPDATE_TITLE);
    }

    private void OnDestroy()
    {
        LevelData.generatedLevelsChanged -= onDailyLevelsUpdated;
        MainMenuView.forceReturnFromLevelInfo -= reFlash;
    }
}
