using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//This class handles cancel operations from the user.  It checks against a stack of callbacks to 
//ensure that it calls the most recently added one.
public class BackStack : MonoBehaviour
{
	#region events
	private static BackStack myInstance = null;
	public static event Action outOfCallbacksEvent;
	public static event Action onPressEvent;
	#endregion
	

	private const float TAP_COOLDOWN = 0.5f;
	private static Stack<Action> callbackStack;
	private float cooldownRemaining;

	#region static methods
	/// <summary>
	/// Needs Awake to have created the stack, or Push throws.
	/// </summary>
	public static void addCallback(Action _callback)
	{
		if(_callback == null)
			return;
		callbackStack.Push(_callback);
	}
	
	public static void cancelCurrentCallback()
	{
		if(callbackStack == null || callbackStack.Count < 1)
			return;
		callbackStack.Pop();
	}
	
	public static void clearAllCallbacks()
	{
		callbackStack.Clear();
	}
	#endregion

	#region MonoBehaviour stuff
	private void Awake()
	{
		if(myInstance == null)
		{
			myInstance = this;
		}
		
		//preallocate space for up to 3 callbacks.  The stack will grow dynamically if need be.
		if(callbackStack == null)
			callbackStack = new Stack<Action>(3);
	}
	
	private void OnDestroy()
	{
		myInstance = null;
		callbackStack = null;
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Disabling stops Update, so presses are ignored until cooldownWait turns it back on.
			// Coroutines keep running while disabled.
			enabled = false;

			//notify listeners that the back key was pressed.
			if(onPressEvent != null)
				onPressEvent();

			if(callbackStack != null && callbackStack.Count > 0)
			{
				// Peek leaves the callback on the stack, so it runs again on the next press unless
				// cancelCurrentCallback pops it.
				Action action = callbackStack.Peek();
				if(action != null)
					action();
			}
			else if(outOfCallbacksEvent != null)
			{
				outOfCallbacksEvent();
			}

			StartCoroutine(cooldownWait(TAP_COOLDOWN));
		}
	}
	#endregion
	
	#region call public methods on the static instance


	/// <summary>
	/// Does nothing before Awake or after the instance is destroyed.
	/// </summary>
	public static void activateForcedCooldown()
	{
		if(myInstance == null)
			return;
		myInstance.forceCooldown();
	}
		
	private void forceCooldown()
	{
		enabled = false;
		StartCoroutine(cooldownWait(TAP_COOLDOWN));
	}
	#endregion

	//coroutine methods
	#region coroutine methods
	
	//cooldownWait tracks the amount of time that has passed.  if that exceeds a certain amount, the BackStack will reactivate the update and thus input.
	private IEnumerator cooldownWait(float _delay)
	{
		cooldownRemaining = _delay;
		while(cooldownRemaining > 0)
		{
			// Unscaled time lets the cooldown end even while timeScale is 0.
			cooldownRemaining -= Time.unscaledDeltaTime;
			yield return null;
		}
		enabled = true;
	}
	#endregion
}
