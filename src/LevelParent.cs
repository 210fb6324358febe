/*
 * Root behaviour of a loaded level. On Awake it registers its activations, enables dieOnCollision
 * and subscribes to the static clear event. It then either builds a floor from repeated prefab
 * pieces or takes the end point from GoalObject, and finally static-batches marked children.
 * clearLevelParent destroys every subscribed instance, and OnDestroy turns the static flag off,
 * drops the subscription and frees unused assets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelParent : MonoBehaviour
{
    public static bool dieOnCollision;
    /// <summary>
    /// Z where the floor ends, written by Awake or buildFloor and shared through a static.
    /// </summary>
    public static Vector3 floorEndPoint;

    //If using auto floor, it loads a prefab named "DynamicFloorPiece". the prefab is to be placed in a "Resources" folder
    private static GameObject floorObjectPrefab;
    private ActivatorList activator;
    [SerializeField]
    private bool autoBuildFloor = true;

    public static event System.Action clearLevelParentEvent;
    public static void clearLevelParent()
    {
        if (clearLevelParentEvent != null)
        {
            clearLevelParentEvent();
        }
    }

    private void onLevelParentClear()
    {
        Destroy(this.gameObject);
    }

    protected virtual void Awake()
    {
        activator = gameObject.AddComponent<ActivatorList>();
        activator.lookUpActivations(this.gameObject);
        dieOnCollision = true;
        // Subscribing here lets clearLevelParent destroy this object; OnDestroy removes the
        // handler again.
        clearLevelParentEvent += onLevelParentClear;

        if (autoBuildFloor)
        {
            buildFloor();
        }
        else
        {

            // Needs a scene object named GoalObject; floorEndPoint then equals its position.
            GameObject go = GameObject.Find("GoalObject");
            floorEndPoint = go.transform.position;
        }
        staticBatch();
    }

    private void buildFloor()
    {
        cacheFloorPrefab();
        GameObject go = GameObject.Find("GoalObject");
        
        Vector3 floorPiecePos = SpawnPosition.getSpawnPosition();
        floorEndPoint = floorPiecePos;
        // Pieces start one 10-unit step behind the spawn point.
        floorEndPoint.z -= 10f;
        
        GameObject floorCollider = new GameObject("FloorCollider");
        floorCollider.transform.parent = transform;
        // With spawn z 0 and goal z 25, pieces are placed at -10, 0, 10 and 20, which leaves
        // floorEndPoint.z at 30.
        while (floorEndPoint.z < go.transform.position.z)
        {
            GameObject floorPiece = (GameObject)Instantiate(floorObjectPrefab);
            floorPiece.transform.position = floorEndPoint;
            floorPiece.transform.parent = this.transform;
            floorEndPoint.z += 10;
        }
        // The collider is 3 wide and floorEndPoint.z long, positioned at half that length along
        // local z.
        floorCollider.transform.localScale = new Vector3(3,1,floorEndPoint.z);
        floorCollider.transform.setLocalZ(floorEndPoint.z / 2f);
        floorCollider.transform.setY(-.5f);
        floorCollider.AddComponent<BoxCollider>();
    }

    private static void cacheFloorPrefab()
    {
        if (floorObjectPrefab == null)
        {
            floorObjectPrefab = (GameObject)Resources.Load("DynamicFloorPiece");
        }
    }

    private void staticBatch()
    {
        List<GameObject> toBatchList = new List<GameObject>();
        staticobjectMarker[] staticList = GetComponentsInChildren<staticobjectMarker>();
        foreach(staticobjectMarker so in staticList)
        {
            toBatchList.Add(so.gameObject);
        }
        // Combines all marked children, using this object as the static batch root.
        StaticBatchingUtility.Combine(toBatchList.ToArray(), gameObject);
    }

    protected virtual void OnDestroy()
    {
        dieOnCollision = false;
        clearLevelParentEvent -= onLevelParentClear;
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public virtual float getLength()
    {
        FloorSceneLevel f = (FloorSceneLevel)FindObjectOfType(typeof(FloorSceneLevel));
        return f.rows;
    }
}
