/*
 * Runs one paid box in a set of slot-machine boxes. Clicking spends SlotMachine.cost stars and
 * raises the static boxClicked event, which every box hears. On that first click each box stops
 * oscillating and tweens in; after scaleDuration it opens its lid and shows its ball, and after
 * all three durations it completes. Only the clicked box dims the screen, unlocks gear and gets
 * particles and the shine. The next click is free: it closes all lids, clears the items and, after
 * lidOpenDuration, resets each box to idle.
 */
using UnityEngine;

public class SlotMachineBox : MonoBehaviour {
	
	public Collider boxOpenerButton;
	public static event System.Action<SlotMachineBox> boxClicked;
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
		
		// Static event, so each box runs onBoxOpen for every box's click; OnDestroy removes the
		// handler.
		boxClicked += onBoxOpen;
		
		oscillator = gameObject.GetComponentInChildren<Oscillate>();
	}
	
	public void UI_OpenBox()
	{
		if(StarWallet.currentAvailable >= SlotMachine.cost || lidOpen)
		{
			if(!lidOpen)
				StarWallet.currentAvailable -= SlotMachine.cost;
			
			selected = true;
			if(boxClicked != null)
				boxClicked(this);
		}
		else
		{
			StarWallet.showOutOfCoins();
		}
		
	}
	
	void onBoxOpen(SlotMachineBox _box)
	{
		boxOpenerButton.enabled = false;
		
		if(lidOpen)
		{
			lid.closeLid(lidOpenDuration);
			boxTweener.tweenOut(selected, lidOpenDuration);
			resetItems();
			// Invoke finds methods by name string, so renaming reset, complete, openBoxes or
			// showParticles silently breaks the sequence.
			Invoke("reset", lidOpenDuration);
		}
		else
		{
			selected = _box == this;
			oscillator.speed = 0.0f;
			
			if(selected)
				ModalDimmer.Show(200, false);
			
			scaleObjects();
		}
		
		// Toggled by every box on the same click, so all boxes stay in step between opened and
		// closed.
		lidOpen = !lidOpen;
	}
	
	void scaleObjects()
	{
		boxTweener.tweenIn(selected, scaleDuration);
		// With every duration at 1 s, openBoxes runs at 1 s and complete at 3 s, after the lid and
		// ball tweens end.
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
		
		ModalDimmer.Hide();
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

	public void resetAll()
	{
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
		// selected was cleared in resetItems before this runs, so here complete only hides the
		// dimmer and re-enables the button.
		complete();
		oscillator.speed = 0.1f;
		boxTweener.reset();
		
		if(boxClosed != null)
			boxClosed();
	}
	
	void OnDestroy ()
	{
		boxClicked -= onBoxOpen;
	}
}
