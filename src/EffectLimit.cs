/*
 * Rate-limits sounds per effectAudio value. A registered effect is allowed only once Time.time has
 * passed its stored time, which then moves forward by the cooldown, and unregistered effects are
 * always allowed.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectLimit : MonoBehaviour {

	Dictionary<TempAudioController.effectAudio,float> coolDownTimes;
	Dictionary<TempAudioController.effectAudio,float> nextAllowed;
	
	void Awake () {
		this.coolDownTimes=new Dictionary<TempAudioController.effectAudio, float>();
		this.nextAllowed=new Dictionary<TempAudioController.effectAudio, float>();
	}
	
	public void setCoolDown(TempAudioController.effectAudio _audio,float _time){
		// Dictionary.Add throws if the same effect is registered twice, and a start time of 0 lets
		// the first call after time 0 through.
		coolDownTimes.Add(_audio,_time);
		nextAllowed.Add(_audio,0);
	}
	
	public bool isAllowed(TempAudioController.effectAudio _audio){
		if( coolDownTimes.ContainsKey(_audio)){
			bool allowed=true;
			if(nextAllowed.ContainsKey(_audio)){
				allowed=nextAllowed[_audio]<Time.time;
			}else{
				nextAllowed.Add(_audio,0);
				allowed=true;		
			}
			if(allowed)nextAllowed[_audio]=Time.time+coolDownTimes[_audio];
			return allowed;
		}
		return true;
	}
}
