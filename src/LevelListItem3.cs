/*
 * Represents one level card in a list: create instantiates the cached prefab, attaches a level
 * definition and fills in the title, lock panel, medals and theme colors. Cards listen to static
 * events for returning to the menu, theme changes and a ping that makes the last played card
 * flash. Clicks on unlocked cards are broadcast through the static levelSelected event, and a
 * timed color shuffle can briefly replace the background and title.
 */
using UnityEngine;
using System;
using System.Collections;

public class LevelListItem3 : MonoBehaviour {
    const int SKIP_COST = 1;
	static GameObject prefab;
	[SerializeField] UIWidget mainWidget;
	[SerializeField] UILabel titleLabel;
	[SerializeField] UISprite background;
	[SerializeField] UISprite tintEdge;
	[SerializeField] UISprite medalFinish;
	[SerializeField] UISprite slotFinish;
	[SerializeField] UISprite medalStars;
	[SerializeField] UISprite slotStars;
	[SerializeField] UISprite medalTime;
	[SerializeField] UISprite slotTime;

    [SerializeField] UISprite lockPanel;
    public MD_FlashMeButton flasher;
    public Leveldefinition definition { get; private set; }
    Color myColor;
    string originalText;
    bool isUnlocked;
    Coroutine colorShuffleTask;

    public static event Action<Leveldefinition> levelSelected;
    /// <summary>
    /// Every live card subscribes in Awake, so raising it lets each card compare itself with the
    /// last selected level.
    /// </summary>
    static event Action<Leveldefinition> pingIfYouAreLatestEvent;

    /// <summary>
    /// Only the card whose definition equals LevelPlayData.lastSelectedLevel flashes.
    /// </summary>
    public static void pingLastLevelCard() {
        if (pingIfYouAreLatestEvent != null) {
            pingIfYouAreLatestEvent(LevelPlayData.lastSelectedLevel);
        }
    }

    void pingCardIfLastPlayed(Leveldefinition _lastEntered) {
        if (definition == _lastEntered) {
            flasher.flash();
        } 
    }

    /// <summary>
    /// Raises levelSelected directly, without the lock check that onClick performs.
    /// </summary>
    public static void simulateSelection(Leveldefinition _level) {
        if (levelSelected != null) {
            levelSelected(_level);
        }
    }

    /// <summary>
    /// Removing each handler before adding it keeps a card from being registered twice on the same
    /// static event.
    /// </summary>
    void Awake() {
        MainMenu.enterMenu -= onReturnToMainMenu;
        MainMenu.enterMenu += onReturnToMainMenu;
        UIColors.themeChangedEvent -= updateTheme;
        UIColors.themeChangedEvent += updateTheme;
        pingIfYouAreLatestEvent -= pingCardIfLastPlayed;
        pingIfYouAreLatestEvent += pingCardIfLastPlayed;
    }

    /// <summary>
    /// For a new card this can run before create has assigned definition, so create repeats these
    /// calls afterwards.
    /// </summary>
    void OnEnable() {
        checkAvailability();
		updateTheme();
    }

    /// <summary>
    /// Only the card matching LevelPlayData.lastSelectedLevel refreshes its medals on return.
    /// </summary>
    void onReturnToMainMenu() {
        if (definition == LevelPlayData.lastSelectedLevel) {
            updateStatistics();
        }
    }

    /// <summary>
    /// Challenge slots 0, 1 and 2 show or hide medalFinish, medalStars and medalTime, and a null
    /// slot hides its medal. Slot 2's type, cast to int, also indexes StarChallengeInfo.icons for
    /// both time sprites.
    /// </summary>
    public void updateStatistics() {
        if (definition.challenges[2] != null) {
            int index = (int)definition.challenges[2].type;
            medalTime.spriteName = StarChallengeInfo.icons[index];
            slotTime.spriteName = StarChallengeInfo.icons[index];
        }
        if (definition.challenges[0] != null && definition.challenges[0].isCompleted) {
            NGUITools.SetActive(medalFinish.gameObject, true);
        } else {
            NGUITools.SetActive(medalFinish.gameObject, false);
        }
        if (definition.challenges[1] != null && definition.challenges[1].isCompleted) {
            NGUITools.SetActive(medalStars.gameObject, true);
        } else {
            NGUITools.SetActive(medalStars.gameObject, false);
		}
		if (definition.challenges[2] != null && definition.challenges[2].isCompleted) {
			NGUITools.SetActive(medalTime.gameObject, true);
		} else {
			NGUITools.SetActive(medalTime.gameObject, false);
		}
	}

    /// <summary>
    /// With no definition, isUnlocked keeps its previous value, false on a new card, so the lock
    /// panel stays visible.
    /// </summary>
    public void checkAvailability() {
        if (definition != null) {
            isUnlocked = definition.levelSerializeable.isUnlocked;
        }
        if (isUnlocked) {
            lockPanel.gameObject.SetActive(false);
        } else {
            lockPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Skipped while the object is inactive in the hierarchy, where Unity cannot start a coroutine.
    /// </summary>
    public void colorShuffleAnimation(string text) {
        Color[] colors = {
            Color.red,
            ColorExtensions.HexToColor("FF6400c"),
            ColorExtensions.HexToColor("FFA961"),
            Color.yellow,
            Color.green,
            ColorExtensions.HexToColor("609732"),
            ColorExtensions.HexToColor("00B5FF"),
            Color.blue,
            ColorExtensions.HexToColor("009999"),
            Color.magenta,
            ColorExtensions.HexToColor("9875AA"),
            Color.white,
            ColorExtensions.HexToColor("E498AF"),
        };
        if (gameObject.activeInHierarchy) {
            // Each color shows for 0.15 seconds over 1.5 seconds in total, about ten colors.
            colorShuffleTask = StartCoroutine(colorShuffleCoroutine(colors, 0, 0.15f, 1.5f, text));
        }
    }

    /// <summary>
    /// Stops a running shuffle and restores the saved color and title. OnDisable calls it because
    /// disabling an object stops its coroutines before they can restore the color themselves.
    /// </summary>
    void stopColorShuffle() {
        if (colorShuffleTask != null) {
            StopCoroutine(colorShuffleTask);
            colorShuffleTask = null;
            if (background != null) {
                background.color = myColor;
            }
            if (titleLabel != null) {
                titleLabel.text = definition.trackInPartyTitle;
            }
        }
    }

    void OnDisable() {
        stopColorShuffle();
    }

    /// <summary>
    /// The static events outlive the card, so each handler is removed here to stop them calling a
    /// destroyed component.
    /// </summary>
    void OnDestroy() {
        stopColorShuffle();
        background.color = myColor;
        MainMenu.enterMenu -= onReturnToMainMenu;
        UIColors.themeChangedEvent -= updateTheme;
        pingIfYouAreLatestEvent -= pingCardIfLastPlayed;
    }

    /// <summary>
    /// Saves the current background color first so the end of the loop, or stopColorShuffle, can
    /// restore it. Example with the 13-color palette: maxIndex is 12, offset 0 gives index 0, and
    /// each 0.15 s step advances one color until timeSpent reaches 1.5.
    /// </summary>
    IEnumerator colorShuffleCoroutine(Color[] _colors, int _offset, float _displayDuration, float _totalDuration, string text) {
        float timeSpent = 0;
        int maxIndex = _colors.Length - 1;
        int index = _offset % maxIndex;
        myColor = background.color;
        titleLabel.text = text;
        while (timeSpent < _totalDuration) {
            if (index > maxIndex) {
                index = 0;
            }
            background.color = _colors[index];
            index++;
            yield return new WaitForSeconds(_displayDuration);
            timeSpent += _displayDuration;
        }
        background.color = myColor;
        titleLabel.text = definition.trackInPartyTitle;
    }

	/// <summary>
	/// When a scroll view is given, the card's width is set to the panel width rounded down, so
	/// 412.7 becomes 412.
	/// </summary>
	public static LevelListItem3 create(Leveldefinition _definition, Transform _parent, UIScrollView _scrollView = null) {
        string levelName = _definition.level;
        string description = _definition.description;
        if (description == null) {
            description = string.Empty;
        }

        cachePrefab();
        GameObject obj = NGUITools.AddChild(_parent.gameObject, prefab);
        // Loads the level's saved state by name before checkAvailability reads isUnlocked from it.
        _definition.levelSerializeable.deserializeSelf(levelName);
        LevelListItem3 item = obj.GetComponent<LevelListItem3>();
        item.definition = _definition;
        item.titleLabel.text = _definition.trackInPartyTitle;
        item.checkAvailability();
        item.updateStatistics();
        item.updateTheme();

        if (_scrollView != null) {
            item.mainWidget.width = Mathf.FloorToInt(_scrollView.panel.width);
        }

        return item;
	}

    /// <summary>
    /// Locked cards show a dialog and return early, so levelSelected is raised only for unlocked
    /// cards.
    /// </summary>
    public void onClick() {
		if (isUnlocked == false) {
            ValvorioDialogNote _skipDialog = new ValvorioDialogNote("UI-Icon-Check");
            _skipDialog.show("Level Locked", "Complete or skip previous Level to unlock.");
            return;
        } else {
            ButtonEffect.showEffect(this.gameObject);
        }
        if (levelSelected != null) {
            levelSelected(definition);
        }
        
    }

	/// <summary>
	/// Levels whose saved challenges contain Finish get the surface color as background, and others
	/// get black, while the edge tint is surface either way. Without a definition or a saved
	/// challenge list the colors stay unchanged.
	/// </summary>
	public void updateTheme() {
        if (definition == null){
            return;
        }
        if (definition.levelSerializeable.completedChallenges == null){
            return;
        }

        if (definition.levelSerializeable.completedChallenges.Contains(ChallengeType.Finish)) {
            tintEdge.color = UIColors.surface;
            background.color = UIColors.surface;
        } else {
            tintEdge.color = UIColors.surface;
            background.color = Color.black;
        }

        // Keeps the flasher's stored original color in step with the background just chosen.
        flasher.myOriginalColor = background.color;
	}

	/// <summary>
	/// Loads the prefab from Resources once and reuses it for every later card.
	/// </summary>
	static void cachePrefab() {
		if (prefab == null) {
			prefab = (GameObject)Resources.Load("LevelListItem3");
		}
	}
}
