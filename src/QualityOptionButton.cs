using UnityEngine;

public class QualityOptionButton : OptionButtonCard {

	void Awake() {
		clickAction = onButtonClicked;
		RunnerQuality.qualityChanged += OnQualityChange;
		// Apply the current level now so the button is right before any change event.
		OnQualityChange (RunnerQuality.currentLevel);
	}

	private void OnQualityChange(RunnerQuality.QualityLevel _current) {
		// High shows the disabled look; every other level shows the enabled look.
		if (_current == RunnerQuality.QualityLevel.high) {
			setVisualState (false);
		} else {
			setVisualState (true);
		}
	}

	private void onButtonClicked() { 
		RunnerQuality.toggleQuality ();
	}

	void OnDestroy() {
		RunnerQuality.qualityChanged -= OnQualityChange;
	}

}
