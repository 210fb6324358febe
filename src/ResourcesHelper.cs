using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * Helper class for use when loading from Resources/.
 * Simple wrappers and ease-of use replacements for Resouces.Load, Object.Instantiate and GetComponent<>.
 */
public static class ResourcesHelper {

//--Static Loaders--//
    /** Loads a Resource of a specific type from a specified resource path. **/
    public static T Load<T>(string _resourcePath) where T : UnityEngine.Object {
        // Returns null when nothing of type T exists at the path; the cast below then passes the
        // null on.
        UnityEngine.Object loadedObject = Resources.Load(_resourcePath, typeof(T));
        // The load is filtered by T, so the object already is a T (or a subclass of it).
        T convertedObject = (T)loadedObject;
        return convertedObject;
    }

    /** Loads all Resources of a specific type from a specified resource path. **/
    public static T[] LoadAllAssetsOfType<T>(string _resourcePath) where T : UnityEngine.Object {
        UnityEngine.Object[] loadedObjects = Resources.LoadAll(_resourcePath, typeof(T));
        
        List<T> convertedObjects = new List<T>();
        // Walks the array backwards, so the returned order is the reverse of what
        // Resources.LoadAll gave.
        for (int i = loadedObjects.Length - 1; i > -1; --i) {
            UnityEngine.Object currentObject = loadedObjects[i];
            // A direct cast throws on a mismatch instead of yielding null, so the null check below
            // only guards against destroyed objects.
            T convertedObject = (T)currentObject;
            if (convertedObject != null) {
                convertedObjects.Add(convertedObject);
            }
        }
        // The counts differ only when an entry was dropped by the null check; the array still
        // holds every item that passed.
        if (convertedObjects.Count != loadedObjects.Length) {
            Debug.LogWarning("Loaded more objects than were able to be converted into: " + typeof(T));
        }
     
        return convertedObjects.ToArray();
    }

    /** Loads a prefab of a specific type from a specified resource path, and returns it's component. **/
    public static T LoadPrefabComponent<T>(string _resourcePath) where T : UnityEngine.Component {
        // Returns null rather than throwing when the path holds no GameObject, because Load is
        // filtered by type.
        GameObject loadedPrefab = (GameObject)UnityEngine.Resources.Load(_resourcePath, typeof(GameObject));
        if (loadedPrefab == null) {
            return null;
        }
        // Null when the prefab exists but lacks a T component.
        return loadedPrefab.GetComponent<T>();
    }

    /** Loads a prefab of a specific type from a specified resource path, instantiates it, and returns it's componenet. **/
    public static T InstantiateGetComponent<T>(string _resourcePath) where T : UnityEngine.Component {
        GameObject loadedPrefab = (GameObject)UnityEngine.Resources.Load(_resourcePath, typeof(GameObject));
        if (loadedPrefab == null) {
            return null;
        }
        // When the prefab lacks a T, the clone stays in the scene although null is returned.
        GameObject instantiatedPrefab = (GameObject)UnityEngine.Object.Instantiate(loadedPrefab);
        return instantiatedPrefab.GetComponent<T>();
    }

    /** Loads all prefabs of a specific type from a specified resoruce path, and returns their components **/
    public static T[] LoadAllPrefabComponents<T>(string _resourcePath) where T : UnityEngine.Component {
        UnityEngine.Object[] loadedObjects = Resources.LoadAll(_resourcePath, typeof(GameObject));
        
        List<T> convertedObjects = new List<T>();
        // Reverse iteration, so results come back in the opposite order to LoadAll.
        for (int i = loadedObjects.Length - 1; i > -1; --i) {
            UnityEngine.Object currentObject = loadedObjects[i];
            // GameObject entries without a T are skipped; the warning below reports them.
            T convertedObject = ((GameObject)currentObject).GetComponent<T>();
            if (convertedObject != null) {
                convertedObjects.Add(convertedObject);
            }
        }
        if (convertedObjects.Count != loadedObjects.Length) {
            Debug.LogWarning("Loaded more objects than found components; check the folder you are loading from. You may be parsing all Resources/ folders and subfolders.");
        }

        return convertedObjects.ToArray();
    }

    /** Loads all prefabs of a specific type from a specified resoruce path, instantiates them, and returns their components **/
    public static T[] LoadAndInstantiateAllPrefabComponents<T>(string _resourcePath) where T : UnityEngine.Component {
        UnityEngine.Object[] loadedObjects = Resources.LoadAll(_resourcePath, typeof(GameObject));
        
        List<T> convertedObjects = new List<T>();
        for (int i = loadedObjects.Length - 1; i > -1; --i) {
            // Every prefab is instantiated, including ones without a T, so unmatched clones stay
            // in the scene.
            GameObject instantiatedPrefab = (GameObject)UnityEngine.Object.Instantiate(loadedObjects[i]);
            T currentObject = instantiatedPrefab.GetComponent<T>();

            if (currentObject != null) {
                convertedObjects.Add(currentObject);
            }
        }
        // An empty path loads Resources/ recursively, which is how unrelated prefabs end up
        // counted here.
        if (convertedObjects.Count != loadedObjects.Length) {
            Debug.LogWarning("Loaded more objects than found components; check the folder you are loading from. You may be parsing all Resources/ folders and subfolders.");
        }

        return convertedObjects.ToArray();
    }

    /** Load and instantiate an asset from a specified resource path at the given position and 
     and rotation. The given parameters are also used to position and rotate the eventual parent
     object the the resource will be attached to. World/global space coordinates. **/
    public static GameObject LoadAndInstantiate(string _assetPath, Vector3 position, Quaternion rotation) {
        // Untyped load; the cast throws when the asset at the path is not a GameObject.
        GameObject loadedPrefab = (GameObject)UnityEngine.Resources.Load(_assetPath);
        // A missing asset leaves loadedPrefab null, and Instantiate then fails.
        return (GameObject)UnityEngine.Object.Instantiate(loadedPrefab, position, rotation);
    }

    /** Load and instantiate an asset from the specified resorce path. **/
    public static GameObject LoadAndInstantiate(string _assetPath) {
        GameObject loadedPrefab = (GameObject)UnityEngine.Resources.Load(_assetPath);
        return (GameObject)UnityEngine.Object.Instantiate(loadedPrefab);
    }

    /** Load and instantiate an asset from the specified resorce path, count number of times. **/
    public static GameObject[] LoadAndInstantiateMany(string _assetPath, int count) {
        // Loaded once and then cloned count times; a count of zero returns an empty array, and a
        // negative count throws.
        GameObject loadedPrefab = (GameObject)UnityEngine.Resources.Load(_assetPath);
        GameObject[] prefabs = new GameObject[count];
        for (int i = 0; i < count; ++i) {
            prefabs[i] = (GameObject)UnityEngine.Object.Instantiate(loadedPrefab);
        }
        return prefabs;
    }

    /** Helper function; instantiates a prefab and parents to the transform forwarded. */
    public static GameObject InstantiateAndParent(GameObject prefab, Transform parent) {
        GameObject instantiatedGameObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
        // Assigning parent keeps the world position, so the local transform changes to match.
        instantiatedGameObject.transform.parent = parent;
        return instantiatedGameObject;
    }
}
