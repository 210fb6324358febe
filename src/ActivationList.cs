/*
 * Streams child Activations in and out as the player runs forward. lookUpActivations inserts each
 * one into a list kept sorted by z, then by y. On each unpaused frame two forward-only cursors
 * walk that list: one activates objects that come within 100 units ahead of the player, at most
 * nine per frame, and the other deactivates objects more than 30 units behind.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivationList : MonoBehaviour {
	
	private float activationOffset = 100;
	private float deActivationOffset = -30;
	private List<Activation> activations;
	private int activationIndex;
	private int deactivationIndex;
	private int activatedThisFrame;
	private int maxActivationsPerFrame = 9;
	
	private void Awake()
	{
		activations = new List<Activation>();
	}
	
	private void Update () {
		// The counter is reset before the pause check, so the per-frame cap starts fresh on every
		// frame.
		activatedThisFrame = 0;
		if(Game.paused == true)
		{
			return;
		}
		activateObjects();
		deActivateObjects();
	}
	
	private void OnDestroy()
	{
		for(int i = 0; i < activations.Count; i++)
		{
			if(activations[i] != null)
				activations[i].transform.SafeDestroy();
		}
		activations = null;
	}
	
	public void lookUpActivations(GameObject _object)
	{
		Activation[] activations = _object.GetComponentsInChildren<Activation>();
		
		foreach(Activation activation in activations)
		{
			addToNext(activation);
		}
	}
	
	private void addToNext(Activation _activation)
	{
		int index = activations.Count;
		bool found = false;
		// Insertion sort step that walks back from the end until the previous entry sorts before
		// the new one. For example, with z values [5, 10, 20] and a new z of 12, index goes 3,
		// then 2, where 10 < 12 stops it, giving [5, 10, 12, 20].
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
		_activation.SetToPreCondition();
		activations.Insert(index, _activation);
	}
	
	private bool isCloserToStart(Activation _a, Activation _b)
	{
		if(_a.transform.position.z == _b.transform.position.z)
			return _a.transform.position.y < _b.transform.position.y;
		return _a.transform.position.z < _b.transform.position.z;
	}
	
	private void activateObjects()
	{
		while(activations.Count > activationIndex && activatedThisFrame < maxActivationsPerFrame && RunnerPlayer.zPosition + activationOffset > activations[activationIndex].transform.position.z)
		{
			activations[activationIndex].Activate();
			activationIndex++;
			activatedThisFrame++;
		}
	}
	
	private void deActivateObjects()
	{
		// Unlike activation, there is no per-frame limit here, so every object already passed is
		// hidden in the same frame.
		while(activations.Count > deactivationIndex && RunnerPlayer.zPosition + deActivationOffset > activations[deactivationIndex].transform.position.z)
		{
			activations[deactivationIndex].DeActivate();
			deactivationIndex++;
		}
	}
}
