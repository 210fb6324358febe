/*
 * Pools ten TombStone instances loaded at Init and reuses them in turn. create takes the oldest,
 * moves and shows it, then puts it back at the end, so the eleventh stone reuses the first. clear
 * hides all of them without removing them, and both do nothing before Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TombStone : MonoBehaviour
{
    private static Queue<GameObject> stones;

    private static int count = 10;
    public static void Init()
    {
        if (stones == null)
        {
            stones = new Queue<GameObject>();
        }

        for (int i = 0; i < count; i++ )
        {
            GameObject go = ResourcesHelper.LoadAndInstantiate("TombStone");
            go.SetActive(false);
            stones.Enqueue(go);
        }
    }

    public static void create( Vector3 position )
    {
        if (stones == null)
        {
            return;
        }

        GameObject go = stones.Dequeue();
        go.transform.position = position;
        go.SetActive(true);

        stones.Enqueue(go);
    }

    public static void clear()
    {
        if (stones == null)
        {
            return;
        }

        foreach (GameObject go in stones)
        {
            go.SetActive(false);
        }
    }
}
