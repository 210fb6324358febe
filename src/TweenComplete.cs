/*
 * Invokes the assigned tweenCompleteEvent action when sendEvent is called, if one is set.
 */
using UnityEngine;
using System;

public class TweenComplete : MonoBehaviour {
	public System.Action tweenCompleteEvent;

	void Awake () {
	
	}

	public void sendEvent(){
		if( tweenCompleteEvent!=null){
			tweenCompleteEvent();	
		}
	}
}
