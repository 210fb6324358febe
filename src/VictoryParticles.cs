/*
 * Hidden from Start until Game.trackComplete fires, then shown; the handler unsubscribes on
 * destroy.
 */
using UnityEngine;

public class VictoryParticles : MonoBehaviour {

    void Awake() {
        // The subscription stays while the object is inactive, so deactivating in Start doesn't
        // stop it being shown.
        Game.trackComplete += onTrackComplete;
    }

    void Start () {
        this.gameObject.SetActive(false);
	}

    private void onTrackComplete(float _T)
    {
        this.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        Game.trackComplete -= onTrackComplete;
    }
}
