/*
 * Freezes time while the press-and-hold button on the same object is held and restores normal time
 * when it is released.
 */
using UnityEngine;

public class StopTimeOnRetryButtonPress : MonoBehaviour {
	
	PressAndHoldButton button;
	
	void Awake()
	{
		button = gameObject.GetComponent<PressAndHoldButton>();
		button.pressStartedEvent += onPressButton;
		button.pressEndedEvent += onButtonReleas;
	}
	
	public void onPressButton()
	{
		TimeFreeze.stopTime();
	}
	
	public void onButtonReleas()
	{
		TimeFreeze.setNormalTime();
	}
}
