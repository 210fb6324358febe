/*
 * Opens and closes a message pop-up by scaling PopTween with iTween and fading the PopBG colour.
 * MessagePopUpAction toggles: when IsMessageActive is true it restores MessageRoot, shows and
 * scales up the pop-up and clears the flag; otherwise it scales down, fades out, sets the flag and
 * schedules HideMessage. Awake runs HideMessage, so the pop-up starts hidden.
 */
using UnityEngine;
using System.Collections;

public class MessagePopUp : MonoBehaviour {

	
	[SerializeField] GameObject PopTween;
	[SerializeField] GameObject MessageRoot;
	[SerializeField] UILabel  messageLabel;
	[SerializeField] UISprite  PopBG;
	public bool  IsMessageActive;
	
	[SerializeField]Color PopBG_ON;
	[SerializeField]Color PopBG_OFF;
	
	Hashtable ht_CardScaleUP_Tween = new Hashtable();
	Hashtable ht_CardScaleDOWN_Tween = new Hashtable();
	
	Hashtable ht_CardMoveCenter_Tween = new Hashtable();
	Hashtable ht_CardMoveBack_Tween = new Hashtable();
	
	// Use this for initialization
	private void Awake()
	{
		ht_CardMoveCenter_Tween.Add("time", 	.5f);
        ht_CardMoveCenter_Tween.Add("position", new Vector3(0, 0, 0));
   	    ht_CardMoveCenter_Tween.Add("islocal", 	true);	
   	    ht_CardMoveCenter_Tween.Add("ignoretimescale", 	true);
		
		
		ht_CardMoveBack_Tween.Add("time", 	.5f);
        ht_CardMoveBack_Tween.Add("position", new Vector3(0, 0, 0));
   	    ht_CardMoveBack_Tween.Add("ignoretimescale", 	true);
		
		
		ht_CardScaleUP_Tween.Add("time", 	.5f);
        ht_CardScaleUP_Tween.Add("y",  		1f);
 	    ht_CardScaleUP_Tween.Add("x", 		1f);
 	    ht_CardScaleUP_Tween.Add("ignoretimescale", 	true);
		
		ht_CardScaleDOWN_Tween.Add("time", 	.3f);
        ht_CardScaleDOWN_Tween.Add("y",  		.001f);
 	    ht_CardScaleDOWN_Tween.Add("x",  	.001f);
 	    ht_CardScaleDOWN_Tween.Add("ignoretimescale", 	true);
		
		
		HideMessage();
	}
	
	
	
	
	/// <summary>
	/// Only sets the label text; MessagePopUpAction does the opening.
	/// </summary>
	public void popupWithMessage(string _message) {
		messageLabel.text = _message;
	}
	
	
	public void MessagePopUpAction()
	{
		if(IsMessageActive)
		{
				// Brings the root back from its parked spot before the scale-up; a parking still
				// scheduled by an earlier close is dropped.
				CancelInvoke();
				MessageRoot.transform.localPosition = Vector3.zero;
				IsMessageActive = false;
			
			iTween.ScaleTo(PopTween, ht_CardScaleUP_Tween);
			
			TweenColor.Begin(PopBG.gameObject, .5f, PopBG_ON);
			
			PopBG.gameObject.SetActive(true);
		}
		else
		{
				// The three-second delay lets the 0.3-second scale-down finish before the root is
				// parked and the background disabled.
				Invoke("HideMessage", 3);
				IsMessageActive = true;
			
			iTween.ScaleTo(PopTween, ht_CardScaleDOWN_Tween);
			
			TweenColor.Begin(PopBG.gameObject, .5f, PopBG_OFF);
		}
	}
	
	void HideMessage()
	{
			PopBG.gameObject.SetActive(false);
			// Parks the root 3000 units below its parent rather than deactivating it.
			MessageRoot.transform.localPosition = new Vector3(0, -3000, 0);
	}
}
