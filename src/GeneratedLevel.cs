/*
 * A scene level whose length comes from a generated scene. Start waits a frame, subscribes to
 * GeneratorLevelParent.levelGenerated, then loads the scene additively. The first length reported
 * is stored, the handler unsubscribes, and loading is marked complete.
 */
using UnityEngine;
using System.Collections;

public class GeneratedLevel : SceneLevel {
	public int minCoins;
	public int maxCoins;

	override protected IEnumerator Start() {
		yield return null;
		// Subscribing before the load means the event raised from the loaded scene's Start is not
		// missed.
		GeneratorLevelParent.levelGenerated += OnLoadComplete; // Tell us when level lenght is set
		Application.LoadLevelAdditive(sceneName);
	}

	void OnLoadComplete(float _length) {
		length = _length;
		GeneratorLevelParent.levelGenerated -= OnLoadComplete;
		loadCompleteAction();
	}

	public override bool isGenerated() {
		return true;
	}

	void OnDestroy() {
		GeneratorLevelParent.levelGenerated -= OnLoadComplete;
	}
}
