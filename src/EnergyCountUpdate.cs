/*
 * In the free version, this briefly shows the remaining energy during play. Using or resetting
 * energy makes the root visible, updates the label and schedules hide one second later. Leaving a
 * level hides the root at once. In any other version the root is destroyed on Start.
 */
using UnityEngine;

public class EnergyCountUpdate : MonoBehaviour {

	public UILabel energyCount;
	public GameObject rootObject;
	
	private void Start() {
		if (GameVersion.type == GameVersion.Type.Free) {
			Energy.energyUsed += OnEnergyCountChanged;
			Energy.energysReset += onEnergyGained;
			Game.levelWillExitEvent += hide;
			
			RemoveEnergyEffect r = gameObject.GetComponentInChildren<RemoveEnergyEffect>();
			if (r != null) {
				r.setEvents();
			}
			
			hide();
		} else {
			Destroy(rootObject);
		}
	}
	
	private void OnDestroy() {
		Energy.energyUsed -= OnEnergyCountChanged;
		Energy.energysReset -= onEnergyGained;
		Game.levelWillExitEvent -= hide;
	}
	
	void hide() {
		// CancelInvoke drops any pending hide or punch, so a root that is already hidden is not
		// punched later.
		CancelInvoke();
		NGUITools.SetActive(rootObject, false);
	}
	
	void onEnergyGained() {
		if (GameState.main == GameState.MainState.InGame) {
			NGUITools.SetActive(rootObject, true);
			Invoke("punch", 0.5f);
			OnEnergyCountChanged();
		}
	}
	
	void punch() {
		iTween.PunchScale(rootObject, Vector3.one*5f, 0.3f);	
	}
	
	void OnEnergyCountChanged() {
		if (GameState.main == GameState.MainState.InGame) {
			NGUITools.SetActive(rootObject, true);
			
			if (energyCount != null) {
				energyCount.text = Energy.energyLeft.ToString();
			}
			
			// Each change schedules another hide without cancelling earlier ones, so an earlier
			// pending hide can still close the root sooner.
			Invoke("hide", 1.0f);
		}
	}
}
