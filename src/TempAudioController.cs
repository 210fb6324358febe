/*
 * Central game audio. The instance stored at Start owns a looping menu track, a folder-based game
 * loop, a level-end music source, one source for speed sounds and a pool of five effect sources.
 * Static game and UI events drive fades between menu, game and end music, and playEffect lets any
 * code fire effects through the EffectLimit cooldowns. The music and sfx switches are read lazily
 * from PlayerPrefs and saved on change. fadeEnd records whether the end music was last faded in,
 * and the reset and leave handlers use it to choose which track to fade.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class TempAudioController : MonoBehaviour
{
	const string KEY_MUSIC_ENABLED="musicEnabled";
	const string KEY_SFX_ENABLED="sfxEnabled";


	public static event System.Action<float> setBpmEvent;
	public static event System.Action levelEndEffectAudioEvent;

	private static TempAudioController instance;

	/// <summary>
	/// The integer values index effectClips, except coin at -1, which playEffect sends to
	/// coinSounds. Changing a value changes which clip plays.
	/// </summary>
	public enum effectAudio
	{
		coin = -1,
		checkPoint = 0,
		challengeBling = 1,
		jump = 2,
		smallJump = 3,
		laneSwitch = 4,

		speed1=5,
		speed2=6,
		speed3=7,
		slow=8,
		slam=9,

		coinsCollected = 10,
		boxOpen = 11,
		gotNewItem = 12,
		boxClose = 13,
		buttonclick = 14,
		gamestart = 15,
		coinReward = 16,
		coinsTotal =17,
		partyUnlock=18,
		boxOpenParticleAudio=19,
		camera =20,

		lastlife=21,
		lostlife=22,
		resetLives=23,
		bubblePop=24,
		boostToggle=25,
		CheckpointOn=26
	}

	/// <summary>
	/// Null until first read. The getter then loads the saved flag or defaults to true, and the
	/// private setter both caches and saves it; the sfx flag below works the same way.
	/// </summary>
	private static bool? m_musicEnabled=null;
	public static bool musicEnabled{
		get{
			if(!m_musicEnabled.HasValue){
				if(PlayerPrefs.HasKey(KEY_MUSIC_ENABLED)){
					m_musicEnabled=PLayerPrefsHelper.getBool(KEY_MUSIC_ENABLED);
				}else{
					m_musicEnabled=true;
				}
			}
			return m_musicEnabled.Value;
		}private set{
			m_musicEnabled=value;
			PLayerPrefsHelper.setBool(KEY_MUSIC_ENABLED,value);
		}
	}

	private static bool? m_sfxEnabled=null;
	public static bool sfxEnabled{
		get{
			if(!m_sfxEnabled.HasValue){
				if(PlayerPrefs.HasKey(KEY_SFX_ENABLED)){
					m_sfxEnabled=PLayerPrefsHelper.getBool(KEY_SFX_ENABLED);
				}else{
					m_sfxEnabled=true;
				}
			}
			return m_sfxEnabled.Value;
		}private set{
			m_sfxEnabled=value;
			PLayerPrefsHelper.setBool(KEY_SFX_ENABLED,value);
		}
	}

	public static void enableMusic(){
		// Music changes need a live instance to set volumes; without one, the call does nothing
		// and the saved flag stays as it is.
		if(instance==null){return;}
		instance.adjustMusicVolumes(true);
	}

	public static void disableMusic(){
		if(instance==null){return;}
		instance.adjustMusicVolumes(false);
	}

	public static void enableSfx(){
		// Only the flag changes, and playEffect and the one-shot handlers check it before each
		// play.
		sfxEnabled=true;
	}

	public static void disableSfx(){
		sfxEnabled=false;
	}

	public static void setSfxEnabled(bool _value){
		sfxEnabled=_value;
	}

	public AudioClip[] effectClips;

	public	string menuAudioFolder;
	public	string[] gameClipFolders;
	public float[] bpm;

	public AudioClip checkPoint;
	public AudioClip coin;
	public AudioSource gameMusic;
	public AudioClip trackCompleteClip;
	public AudioClip gameOverAudioClip;
	public AudioClip gameOverFallAudioClip;
	public AudioClip[] coinSounds;
	public AudioClip challengeMedalBling;
	public AudioClip trackCompleteMusic;

	private bool fadeEnd=false;

	LoopSingleAudio menuLoop;
	LoopAudio gameLoop;

	static public float endEffectDelay=1.2f;
	static public float gameLoopBpm=1;
	static public float menuBpm=128;

	int gameLoadCount=0;
	Queue<AudioSource> effectSources;
	float menuMusicVolume=0.5f;
	float gameMusicVolume=0.8f;
	float endMusicVolume=0.5f;

	AudioSource speedPlanesSource;
	AudioSource levelEndSource;
	
	int coinIndex=0;
	EffectLimit effectLimiter;


	void Start ()
	{			
		// The limiter is created before instance is assigned, so playEffect never sees an instance
		// without one.
		effectLimiter=gameObject.AddComponent<EffectLimit>();
		effectLimiter.setCoolDown(effectAudio.speed1,.1f);
		effectLimiter.setCoolDown(effectAudio.speed2,.1f);
		effectLimiter.setCoolDown(effectAudio.speed3,.2f);
		effectLimiter.setCoolDown(effectAudio.slow,.5f);

		instance = this;

		menuLoop = gameObject.AddComponent<LoopSingleAudio>();
		gameLoop = gameObject.AddComponent<LoopAudio>();
		gameMusic.loop = false;
		menuLoop.setVolume(menuMusicVolume);
		menuLoop.loadFolder(menuAudioFolder);
		gameLoop.setVolume(gameMusicVolume);

		MainMenu.enterMenu += onEnterMenu;
		DeathCondition.deathConditionTriggered += onFail;
		MainMenuView.goToLevelEvent+=enterGame;
		VictoryView.menuChosenEvent += fadeGameOut;
		VictoryView.nextChosenEvent += fadeGameOut;
		PauseView.viewShownEvent += fadeGameOut;
		PauseView.restartSelectedEvent+=gameFadeIn;
		GamePause.resuming.onEnterEvent+=gameFadeIn;
		VictoryView.retryChosenEvent+=ontrackReset;
		EnergyView.menuChosenEvent+=fadeGameOut;
		FailView.menuChosenEvent += fadeGameOut;
		Game.trackRestartEvent+=ontrackReset;
		Game.trackComplete+=onTrackComplete;
		Game.restartAndKillEvent+=onTrackKillReset;

		// Creates levelEndSource and speedPlanesSource, which adjustMusicVolumes and playEffect
		// use, so it must run before the volume call below.
		buildEffectSources(5);

		// Reapplies the saved flags; adjustMusicVolumes also saves the music flag back.
		setSfxEnabled(sfxEnabled);
		adjustMusicVolumes(musicEnabled);

		menuLoop.fadeIn(.8f);
	}

	void buildEffectSources(int _count){
		speedPlanesSource=gameObject.AddComponent<AudioSource>();
		speedPlanesSource.volume=0.7f;

		levelEndSource=gameObject.AddComponent<AudioSource>();
		levelEndSource.volume=endMusicVolume;
		levelEndSource.loop=true;
		levelEndSource.clip=trackCompleteMusic;

		effectSources=new Queue<AudioSource>();
		for(int i=0;i<_count;i++){
			// Each pooled object gets the same name, for example effectSource5 for all five.
			GameObject g=new GameObject("effectSource"+_count);
			g.transform.parent=transform;
			g.transform.localPosition=Vector3.zero;
			effectSources.Enqueue(g.AddComponent<AudioSource>());
		}
	}

	void OnDestroy(){
		Game.trackLoadedFirstTimeEvent -=onLoadGame;
		MainMenu.enterMenu -= onEnterMenu;
		DeathCondition.deathConditionTriggered -= onFail;
		MainMenuView.goToLevelEvent-=enterGame;
		VictoryView.menuChosenEvent -= fadeGameOut;
		VictoryView.nextChosenEvent -= fadeGameOut;
		PauseView.viewShownEvent -= fadeGameOut;
		PauseView.restartSelectedEvent-=gameFadeIn;
		GamePause.resuming.onEnterEvent-=gameFadeIn;
		VictoryView.retryChosenEvent-=ontrackReset;
		FailView.menuChosenEvent -= fadeGameOut;
		Game.trackRestartEvent-=ontrackReset;
		Game.trackComplete-=onTrackComplete;
		EnergyView.menuChosenEvent-=fadeGameOut;
		Game.restartAndKillEvent-=onTrackKillReset;

	}

	void enterGame(){
		if(sfxEnabled){
			AudioClip playHorn = effectClips[(int)effectAudio.gamestart];
			AudioSource.PlayClipAtPoint(playHorn, new Vector3 (0, 0, 0));
		}
		menuLoop.stop();
		// The menu stops at once. One second later the next game folder loads, and 1.5 s after
		// that the game loop fades in, 2.5 s after entering.
		Invoke("onTraisition",1f);
	}

	void onTraisition(){
		onLoadGame();
		Invoke("gameFadeIn",1.5f);
	}

	/// <summary>
	/// Drops a level-end effect still waiting; only when the level-end music is active: restarts the
	/// game loop and fades the end music out over 1.6 s.
	/// </summary>
	void ontrackReset(){
		CancelInvoke("endEffect");
		if(fadeEnd){	
			if(gameLoop.running)gameLoop.stop();
			if(setBpmEvent!=null){
				setBpmEvent(gameLoopBpm);
			}
			gameFadeIn();
			gameLoop.fadeIn(1.6f);
			// Stopping coroutines ends any end-music fade-in still running, so it can't raise the
			// volume during the fade-out.
			StopAllCoroutines();
			StartCoroutine(fadeAudioSourceOut(levelEndSource,1.6f));
		}
	}

	void adjustMusicVolumes(bool _isMusicEnabled){
		// Setting the flag here saves it, so enableMusic and disableMusic persist. Volumes drop to
		// 0 instead of stopping playback.
		musicEnabled=_isMusicEnabled;
		if(musicEnabled){
			gameLoop.setVolume(gameMusicVolume);
			menuLoop.setVolume(menuMusicVolume);
			levelEndSource.volume=endMusicVolume;
		}else{
			gameLoop.setVolume(0);
			menuLoop.setVolume(0);
			levelEndSource.volume=0;
		}

	}

	
	void onTrackKillReset(){
		// A kill-restart plays the collision game-over sound.
		onFail(DeathCondition.DeathStyle.collide);
	}

	void onFail(DeathCondition.DeathStyle _style){
		// Only collide and drop pick a clip; any other style replays whatever clip gameMusic last
		// held.
		if(!sfxEnabled)return;
		if(_style==DeathCondition.DeathStyle.collide){
			gameMusic.clip = gameOverAudioClip;
		}else if(_style==DeathCondition.DeathStyle.drop){
			gameMusic.clip=gameOverFallAudioClip;
		}
		gameMusic.Play ();
	}
	
	void fadeMenuOut(){
		menuLoop.fadeOut(1f);
	}
	
	void fadeGameOut(){
		// Cancels a pending end-music start, then fades the end music over 1 s if it is active, or
		// the game loop over 0.8 s if not.
		CancelInvoke("endEffect");
		if(fadeEnd){
			StopAllCoroutines();
			StartCoroutine(fadeAudioSourceOut(levelEndSource,1));
		}else{
			gameLoop.fadeOut(.8f);
		}
	}
	
	void onLoadGame(){
		fadeEnd=false;
		if(gameLoop.running)gameLoop.stop();
		gameLoadCount++;
		// The counter goes up before use, so with 3 folders the loads cycle through indices 1, 2,
		// 0, 1. An index with no bpm entry gets a random value from 100 to 200.
		int index=gameLoadCount%gameClipFolders.Length;
		gameLoop.loadFolder(gameClipFolders[index]);

		float tempBpm=UnityEngine.Random.Range(100f,200f);
		if(index<bpm.Length){
			tempBpm=bpm[index];
		}
		gameLoopBpm=tempBpm;
		if(setBpmEvent!=null)setBpmEvent(gameLoopBpm);
	}
	
	void gameFadeIn(){
		gameLoop.fadeIn(.8f);
	}
	
	void endEffect(){
		// Listeners get the event even with music off. The end music then rises to endMusicVolume
		// over 0.2 s, at 0.5/0.2 = 2.5 volume per second.
		if(levelEndEffectAudioEvent!=null)levelEndEffectAudioEvent();
		if(musicEnabled){
			StartCoroutine(fadeAudioSourceIn(levelEndSource,.2f,endMusicVolume));
		}
	}

	/// <summary>
	/// The end music follows endEffectDelay (1.2 s) later, while the game loop fades over 0.5 s; a
	/// retry or leaving the level before then cancels it.
	/// </summary>
	void onTrackComplete(float _t){
		Invoke("endEffect",endEffectDelay);
		if(musicEnabled)gameLoop.fadeOut(.5f);
		if(!sfxEnabled)return;
		// The completion clip plays once from the start on gameMusic, separate from the game loop
		// fading out.
		gameMusic.loop = false;
		gameMusic.clip = trackCompleteClip;
		gameMusic.time = 0;
		gameMusic.Play();
	}

	void onEnterMenu(){
		if(setBpmEvent!=null)setBpmEvent(menuBpm);
		menuLoop.fadeIn (.8f);
	}

	/// <summary>
	/// Fades linearly from the current volume to 0 over _fadeOutTime; time runs from 0 to 1.
	/// </summary>
	IEnumerator fadeAudioSourceOut(AudioSource _source,float _fadeOutTime){
		// Clearing fadeEnd first means a later reset or leave no longer targets the end music.
		fadeEnd=false;
		if(_source.isPlaying){
			float step=1/_fadeOutTime;
			float time=0;
			float from=_source.volume;
			while(_source.volume>0){
				// For example, fading from 0.5 over 1 s gives 0.25 halfway. The loop ends once
				// time passes 1 and the volume reaches 0, and then the source stops.
				_source.volume=from*(1-time);
				time+=Time.deltaTime*step;
				yield return null;
			}
			_source.Stop();
		}
		yield return null;
	}

	IEnumerator fadeAudioSourceIn(AudioSource _source,float _fadeInTime,float _to=1f){
		fadeEnd=true;
		_source.volume=0;
		_source.Play();
		float step=_to/_fadeInTime;
		float time=0;
		while(_source.volume<_to){
			// Volume follows elapsed time multiplied by _to/_fadeInTime, capped at _to, so the
			// loop ends when it reaches _to.
			_source.volume=Mathf.Min(time,_to);
			time+=Time.deltaTime*step;
			yield return null;
		}
		yield return null;
	}

	#region public functions
	public static void playEffect (effectAudio _effect){
		if(instance!=null){
			if(instance.effectLimiter.isAllowed(_effect)){
				if(sfxEnabled){
					int index=(int)_effect;
					// The front source is moved to the back and used, so successive calls cycle
					// through the five pooled sources.
					AudioSource s=instance.effectSources.Dequeue();
					instance.effectSources.Enqueue(s);
					if(index==-1){
						// Coins step through coinSounds on each call and wrap with modulo, so with
						// several sounds the first coin plays index 1.
						instance.coinIndex++;
						instance.coinIndex=instance.coinIndex%instance.coinSounds.Length;
						s.PlayOneShot(instance.coinSounds[instance.coinIndex]);
					}else if(_effect==effectAudio.speed1||_effect==effectAudio.speed2||_effect==effectAudio.speed3||_effect==effectAudio.slow){
						// Speed and slow sounds share one source and replace each other's clip, so
						// only one of them plays at a time.
						instance.speedPlanesSource.clip=instance.effectClips[index];
						instance.speedPlanesSource.Play();
					}else{
						s.PlayOneShot(instance.effectClips[index]);
					}
				}
			}
		}
	}
	#endregion
}
