/*
 * Drives a reward box through the same open and close sequence as the paid slot-machine box, but a
 * click costs nothing and no screen dimmer is shown or hidden. The static boxClicked event reaches
 * every reward box. On the first click each box stops oscillating, tweens in, opens its lid and
 * shows its ball after scaleDuration, and completes after all three durations; only the clicked
 * box unlocks gear and shows particles and the shine. The next click closes every lid, clears the
 * items and, after lidOpenDuration, returns each box to idle.
 */
using UnityEngine;

public class SlotMachineRewardBox : MonoBehaviour {
	
	public Collider boxOpenerButton;
	public static event System.Action<SlotMachineRewardBox> boxClicked;
	public static event System.Action gotNewItem;
	public static event System.Action boxClosed;
	
	LidController lid;
	SlotMachineBall ball;
	
	bool lidOpen;
	
	BoxTweener boxTweener;
	
	public BackgroundShine shine;
	
	Oscillate oscillator;
	
	[SerializeField]
	ParticleSystem particles;
	
	bool selected;
	float scaleDuration = 1f;
	float lidOpenDuration = 1f;
	float ballTweenDuration = 1f;
	
	void Awake()
	{
		ball = gameObject.GetComponentInChildren<SlotMachineBall>();
		ball.reset();
		shine.ball = ball;
		shine.reset();
		
		lid = gameObject.GetComponentInChildren<LidController>();
		
		boxTweener = gameObject.GetComponentInChildren<BoxTweener>();
		
		// Static event, so every reward box handles every other box's click too; OnDestroy
		// unsubscribes.
		boxClicked += onBoxOpen;
		
		oscillator = gameObject.GetComponentInChildren<Oscillate>();
	}
	
	public void UI_OpenBox()
	{
		// On an opening click, onBoxOpen recomputes selected by comparing the sender with this
		// box.
		selected = true;
		if(boxClicked != null)
			boxClicked(this);
	}
	
	void onBoxOpen(SlotMachineRewardBox _box)
	{
		boxOpenerButton.enabled = false;
		
		if(lidOpen)
		{
			lid.closeLid(lidOpenDuration);
			boxTweener.tweenOut(selected, lidOpenDuration);
			resetItems();
			// Delayed by name so the close tween finishes first; renaming reset breaks this
			// silently.
			Invoke("reset", lidOpenDuration);
		}
		else
		{
			selected = _box == this;
			oscillator.speed = 0.0f;
			
			scaleObjects();
		}
		
		lidOpen = !lidOpen;
	}
	
	void scaleObjects()
	{
		boxTweener.tweenIn(selected, scaleDuration);
		// With durations of 1 s each, openBoxes fires at 1 s and complete at 3 s.
		Invoke("complete", scaleDuration + lidOpenDuration + ballTweenDuration);
		Invoke("openBoxes", scaleDuration);
	}
	
	void showShine()
	{
		TempAudioController.playEffect(TempAudioController.effectAudio.gotNewItem);
		stopParticles();
		shine.show();
	}
	
	void openBoxes()
	{
		if(selected)
			Invoke("showParticles", lidOpenDuration*0.3f);

		lid.openLid(lidOpenDuration);
		
		ball.show(lidOpenDuration, ballTweenDuration,selected);
		
	}
	
	void complete()
	{	
		if(selected)
		{
			if(gotNewItem != null)
				gotNewItem();
			
			showShine();	
		}
		
		boxOpenerButton.enabled = true;
	}
	
	void showParticles()
	{
		TempAudioController.playEffect(TempAudioController.effectAudio.boxOpenParticleAudio);
		particles.gameObject.SetActive(true);
		particles.enableEmission = true;
	}
	void stopParticles()
	{
		particles.enableEmission = false;
	}

	/// <summary>
	/// Snaps back to closed and idle without animation; timed steps of an opening still pending
	/// are cancelled.
	/// </summary>
	public void resetAll()
	{
		CancelInvoke();
		resetItems();
		reset();
		lid.reset();
		lidOpen = false;
	}
	
	void resetItems()
	{
		ball.reset();
		shine.reset();
		particles.gameObject.SetActive(false);
		selected = false;
	}
	
	void reset()
	{
		// selected is already false here, so complete only re-enables the opener button.
		complete();
		oscillator.speed = 0.1f;
		boxTweener.reset();
		
		if(boxClosed != null)
			boxClosed();
	}
	
	void OnDestroy()
	{
		boxClicked -= onBoxOpen;
	}
}
