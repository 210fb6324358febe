/*
 * Uses the same sorted-insert, forward-cursor scheme for OnRenderObjectTest components, ordered by
 * zPosition() and then by y. On each unpaused frame, up to twenty of them switch to their lower
 * material once their transform z falls below the player's z plus the offset. There is no
 * deactivation pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivatorList : MonoBehaviour
{
	/// <summary>
	/// This is never assigned, so it stays 0: a player at z 50 swaps an object at z 49.9 but not
	/// one at z 50.
	/// </summary>
	private float activationOffset;
    private List<OnRenderObjectTest> activations;
    private int activationIndex;
    private int deactivationIndex;
    private int activatedThisFrame;
    private int maxActivationsPerFrame = 20;
	
	private void Awake()
	{
        activations = new List<OnRenderObjectTest>();
	}
	
	private void Update()
    {
        // The counter is reset before the pause check so the twenty-per-frame cap applies to every
        // frame.
        activatedThisFrame = 0;
        if (Game.paused == true)
        {
            return;
        }
        activateObjects();
    }
	
	private void OnDestroy()
	{
        activations = null;
	}
	
	public void lookUpActivations(GameObject _object)
	{
        OnRenderObjectTest[] _activations = _object.GetComponentsInChildren<OnRenderObjectTest>();
		
        foreach (OnRenderObjectTest activation in _activations)
		{
			addToNext(activation);
		}
	}
	
    private void addToNext(OnRenderObjectTest _activation)
	{
		// Scans back from the end to the first entry that sorts before the new one and inserts
		// after it, which keeps the list ordered.
		int index = activations.Count;
		bool found = false;
		while(index > -1 && found == false)
		{
			if(index == 0)
			{
				found = true;
			}
			else if(isCloserToStart(activations[index-1], _activation))
			{
				found = true;
			}
			else
			{
				index--;
			}
        }
        activations.Insert(index, _activation);
	}

    private bool isCloserToStart(OnRenderObjectTest _a, OnRenderObjectTest _b)
    {
        if (_a.zPosition() == _b.zPosition())
            return _a.transform.position.y < _b.transform.position.y;
        return _a.zPosition() < _b.zPosition();
    }

    private void activateObjects()
    {
        while (activations.Count > activationIndex && activatedThisFrame < maxActivationsPerFrame && RunnerPlayer.zPosition + activationOffset > activations[activationIndex].transform.position.z)
        {
            activations[activationIndex].swapToLowerMaterial();
            activationIndex++;
            activatedThisFrame++;
        }
    }
}
