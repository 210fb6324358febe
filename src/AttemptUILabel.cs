/*
 * Refreshes a label after each level load: it is blank for a promo level, shows "Attempt N" from
 * the second try on, and otherwise shows the selected level's display name.
 */
using Vectrosity;
using UnityEngine;

public class AttemptUILabel : MonoBehaviour
{
    #region serialized fields
    [SerializeField]
    private UILabel label;
    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        // Removing before adding keeps this handler subscribed only once, even if Awake runs
        // again.
        Game.postLevelLoadedEvent -= updateLabel;
        Game.postLevelLoadedEvent += updateLabel;
    }

    private void OnDestroy()
    {
        Game.postLevelLoadedEvent -= updateLabel;
    }
    #endregion

    private void updateLabel()
    {
        if (LevelPlayData.isCurrentLoadedPromoLevel())
        {
            label.text = string.Empty;
            return;
        }

        int currentAttempts = LevelPlayData.newTriesTotal;

        if (currentAttempts > 1)
        {
            label.text = ("Attempt " + currentAttempts);
        }
        else
        {
            label.text = LevelPlayData.lastSelectedLevel.displayName;
        }
    }
}
