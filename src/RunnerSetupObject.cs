/*
 * Keeps a single instance that spawns the defaultRunner prefab from Resources at the spawn
 * position with x rounded to a lane, parents it, and points the child camera follower at it.
 * Static setToCheck and setToSpawn switch SpawnPosition and move the live player there, and static
 * destroy removes the instance's object, which also happens when the level exits.
 */
using UnityEngine;
public class RunnerSetupObject : MonoBehaviour {

    static RunnerSetupObject instance;
    GameObject playerObject;

    private void Awake() {
        // A previous instance is destroyed before this one takes its place.
        if(instance != null) {
            destroy();
        }
        instance = this;
        initPlayer();
        Game.levelWillExitEvent += onLevelExit;
    }

    void initPlayer() {
        GameObject playerObj = (GameObject)Resources.Load("defaultRunner");
        Vector3 startPosition = SpawnPosition.getSpawnPosition();
        startPosition.x = Mathf.Round(startPosition.x);
        playerObject = (GameObject)Instantiate(playerObj, startPosition, Quaternion.identity);
        playerObject.transform.parent = transform;
        
        CameraFollowRunner cfr = gameObject.GetComponentInChildren<CameraFollowRunner>();
        cfr.setTarget(playerObject.transform, true);
    }

    void repositionPlayer() {
        // The player is moved only while it exists and is active in the hierarchy.
        if(playerObject != null && playerObject.activeInHierarchy) {
            playerObject.transform.position = SpawnPosition.getSpawnPosition();
        }
    }

    public static void setToCheck() {
        if (instance != null) {
            SpawnPosition.setAlternatePosition();
            instance.repositionPlayer();
        }
    }

    public static void setToSpawn() {
        if (instance != null) {
            SpawnPosition.setOriginalPosition();
            instance.repositionPlayer();
        }
    }

    void onTrackComplete(float _time) {
        destroy();
    }

    void onLevelExit() {
        destroy();
    }

    private void OnDestroy() {
        playerObject = null;
        Game.trackComplete -= onTrackComplete;
        Game.levelWillExitEvent -= onLevelExit;
    }

    public static void destroy() {
        if (instance != null) {
            Destroy(instance.gameObject);
        }
        // Cleared even when there was no instance, so later static calls do nothing.
        instance = null;
    }
}
