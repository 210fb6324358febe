/*
 * Plays a pretend advert through a wait dialog for about 12 seconds of unscaled time, swapping the
 * message to a random line roughly every 3 seconds. show replaces any running countdown, opens the
 * dialog and routes its finished and cancelled events to hide. hide unhooks the dialog, stops the
 * countdown and reports the close through signalClose.
 */
using UnityEngine;
using System.Collections;

public class FakeAdService : AdProvider 
{
	private ValvorioDialogWait waitDialog;
	private Coroutine ongoingAd;

	private string[] nonsenseAdTexts;
	private float totalTimeRemaining;
	private float textChangeTimeStep;
	private float timeRemainUntilTextChange;

	protected override void initialize()
	{
		serviceName = "ValvorioTestAd";
	}

	public override bool hasAdPreloaded()
	{
		// Always reports an ad as ready, so this provider can be chosen whenever it is asked.
		return true;
	}
	
	protected override void show()
	{
		if(ongoingAd != null)
		{
			StopCoroutine(ongoingAd);
			ongoingAd = null;
		}

		waitDialog = new ValvorioDialogWait();
		waitDialog.finishedEvent += hide;
		waitDialog.cancelledEvent += hide;
		waitDialog.show("THIS IS AN ADVERT", "Pretend you're watching a video for a few seconds...");
		// Kept in ongoingAd, so a cancel through hide stops the countdown before it touches the
		// dropped dialog.
		ongoingAd = StartCoroutine(adAnimation());
	}
	
	/// <summary>
	/// Both clears are null-guarded, so hide works whether the dialog or the countdown is already
	/// gone; signalClose runs on every call.
	/// </summary>
	private void hide()
	{
		if(waitDialog != null)
		{
			waitDialog.finishedEvent -= hide;
			waitDialog.cancelledEvent -= hide;
			waitDialog = null;
		}

		if(ongoingAd != null)
		{
			StopCoroutine(ongoingAd);
			ongoingAd = null;
		}

		signalClose();
	}

	private IEnumerator adAnimation() 
	{
		// The text list is built on the first ad and reused by later ones.
		if (nonsenseAdTexts == null) 
		{
			nonsenseAdTexts = new string[] 
			{
				"Pretend you're watching a video for a few seconds...",
				"Buy our latest product...",
				"... tons of fun!..",
				"... with megalomanic power-burst-ups!",
				"... and invite your friends to build galaxies of ultrawarfare!",
				"Imagine this ad has hard-hitting content."
			};
		}

		totalTimeRemaining = 12;
		textChangeTimeStep = 3;
		timeRemainUntilTextChange = textChangeTimeStep;

		while(totalTimeRemaining > 0)
		{
			// Unscaled time keeps the countdown running while Time.timeScale is 0.
			totalTimeRemaining -= Time.unscaledDeltaTime;
			timeRemainUntilTextChange -= Time.unscaledDeltaTime;

			// After about 3 seconds the step resets to 3 and a random line is shown, possibly the
			// same one again. Over 12 seconds this gives about three changes.
			if (timeRemainUntilTextChange < 0) 
			{
				timeRemainUntilTextChange = textChangeTimeStep;
				waitDialog.setMessage(nonsenseAdTexts[Random.Range(0, nonsenseAdTexts.Length)]);
			}

			yield return null;
		}

		if (waitDialog != null) 
		{
			waitDialog.finish();
		}
	}
}
