/*
 * Developer menu handlers that wipe saved preferences and quit, unlock all levels or items, and
 * drive ValvorioEveryPlay recording features. Most of them play a sound effect as feedback.
 */
using UnityEngine;

public class DevButtons : MonoBehaviour {
	
	public void UI_resetGame() {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		TempAudioController.playEffect(TempAudioController.effectAudio.slow);
		// Quitting waits one second through Timer, which runs after the preferences have been
		// saved and the sound has started.
		Timer.doThisAndSelfDestruct(1.0f, forcedQuit);
	}
	
	private void forcedQuit() {
		Application.Quit();
	}
	
	public void UI_unlockAllLevels() {
		LevelData.unlockAllLevels();
		TempAudioController.playEffect(TempAudioController.effectAudio.speed3);
	}
	
	public void UI_unlockAllItems() {
		GearInventory.debugUnlockAllAssets();
		TempAudioController.playEffect(TempAudioController.effectAudio.gotNewItem);
	}
	
	public void UI_everyplayCommunity() {
		ValvorioEveryPlay.openCommunity();
	}
	
	public void UI_playLastRecording() {
		ValvorioEveryPlay.playLastRecording();
	}
	
	public void UI_shareLastRecording() {
		ValvorioEveryPlay.playLastRecording();
	}
	public void UI_toggleFaceCam() {
		ValvorioEveryPlay.toggleFaceCam();
	}
	public void UI_toggleRecording() {
		ValvorioEveryPlay.toggleRecording();
	}
}
