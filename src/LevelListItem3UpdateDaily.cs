/*
 * Refreshes one level card whenever the generated levels change: it reloads medals, lock state and
 * theme, then plays the color shuffle with the daily update title.
 */
using UnityEngine;

public class LevelListItem3UpdateDaily : MonoBehaviour {
    public LevelListItem3 myItem;

    void Awake() {
        LevelData.generatedLevelsChanged += onLeveldataRefresh;
    }

    void OnDestroy() {
        LevelData.generatedLevelsChanged -= onLeveldataRefresh;
    }

    void onLeveldataRefresh() {
        myItem.updateStatistics();
        myItem.checkAvailability();
        myItem.updateTheme();
        myItem.colorShuffleAnimation(LevelPartyCardDaily.DAILY_UPDATE_TITLE);
    }
}
