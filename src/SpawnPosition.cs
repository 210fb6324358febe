/*
 * Keeps one spawn marker alive across scene loads and exposes its position statically.
 * setSpawnPosition moves the marker and records alternatePosition. resetPosition returns it to
 * originalPosition on a clean restart or track completion. Entering the menu, confirming a skip or
 * changing level directly destroys it and drops all event subscriptions. While no instance exists,
 * the static calls do nothing or return Vector3.zero.
 */
using UnityEngine;

public class SpawnPosition : MonoBehaviour
{
    private static SpawnPosition Instance;
    
    public static bool hasSpawnBeenMoved { get; private set; }
    public static Vector3 alternatePosition { get; private set; }

    private static Vector3 originalPosition;


    private void Awake()
    {
        // This is set before the singleton check, so each newly woken SpawnPosition, even a
        // duplicate about to be destroyed, makes its own position the one resets return to.
        originalPosition = transform.position;

        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(Instance.gameObject);
            Instance.transform.parent = null;

            // Each handler is removed before it is added, so the static events never hold it
            // twice.
            MainMenu.enterMenu -= destroyInstance;
            MainMenu.enterMenu += destroyInstance;

            Game.cleanRestartEvent -= resetPosition;
            Game.cleanRestartEvent += resetPosition;

            Game.directLevelChangeEvent -= clearOnLevelSkip;
            Game.directLevelChangeEvent += clearOnLevelSkip;

            Game.trackComplete -= onTrackComplere;
            Game.trackComplete += onTrackComplere;

            LevelSkip.skipConfirmedEvent -= destroyInstance;
            LevelSkip.skipConfirmedEvent += destroyInstance;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position + Vector3.up * 0.5f, 1);
    }

    private void clearOnLevelSkip( LevelParty _party, Leveldefinition _level )
    {
        destroyInstance();
    }

    private void onTrackCompleteDestroyInstance(float _time)
    {
        destroyInstance();
    }

    private void onTrackComplere( float t )
    {
        resetPosition();
    }

    public static void resetToOriginal()
    {
        if(Instance != null)
            Instance.resetPosition();
    }

    private void resetPosition()
    {
        hasSpawnBeenMoved = false;
        // Writes through the static Instance rather than this; the moved flag is cleared and
        // alternatePosition falls back to the original.
        Instance.transform.position = originalPosition;
        alternatePosition = originalPosition;
    }

    private void destroyInstance()
    {
        MainMenu.enterMenu -= destroyInstance;
        Game.trackComplete -= onTrackComplere;
        Game.cleanRestartEvent -= resetPosition;
        Game.directLevelChangeEvent -= clearOnLevelSkip;
        LevelSkip.skipConfirmedEvent -= destroyInstance;

        hasSpawnBeenMoved = false;

        // Unsubscribing and clearing the flag happen first, so they run even when no instance is
        // left.
        if (Instance == null)
            return;

        Destroy(Instance.gameObject);
        Instance = null;
    }

    public static void setAlternatePosition()
    {
        if (hasIsntance())
        {
            Instance.transform.position = alternatePosition;
        }
    }

    public static void setOriginalPosition()
    {
        if (hasIsntance())
        {
            Instance.transform.position = originalPosition;
        }
    }

    private static bool hasIsntance()
    {
        return Instance != null;
    }

    public static void setSpawnPosition( Vector3 _worldPosition )
    {
        if (Instance == null)
            return;

        Instance.transform.position = _worldPosition;
        // alternatePosition remembers this point, so setAlternatePosition can return to it after
        // setOriginalPosition.
        alternatePosition = _worldPosition;
        hasSpawnBeenMoved = true;
    }
    
    public static Vector3 getSpawnPosition()
    {
        if (Instance == null)
        {
            return Vector3.zero;
        }

        return Instance.transform.position;
    }
}
