/*
 * Click handler that steps RunnerQuality to its next level and shows the result, for example
 * "Quality:high", in switchLabel.
 */
using UnityEngine;

public class QualitySwitchTest : MonoBehaviour {

    public UILabel switchLabel;

	void Start () {
        switchLabel.text = "Quality:" + RunnerQuality.currentLevel;
	}
	
	public void updateQuality() {

        RunnerQuality.setNext();
	}

    public void OnClicked() {

        updateQuality();
        switchLabel.text = "Quality:" + RunnerQuality.currentLevel;
    }
}
