/*
 * Shows the free or the paid header to match GameVersion.type, on Start and on each
 * versionChangedEvent, and resizes contentArea to suit.
 */
using UnityEngine;

public class SwitchHeaderUI : MonoBehaviour {

    [SerializeField]
    private UIWidget contentArea;

    [SerializeField]
    private GameObject paidHeaderRoot;
    [SerializeField]
    private GameObject freeHeaderRoot;

    private void Start() {

        GameVersion.versionChangedEvent -= matchUIToVersion;
        GameVersion.versionChangedEvent += matchUIToVersion;

        matchUIToVersion();
    }

    private void OnDestroy() {
        GameVersion.versionChangedEvent -= matchUIToVersion;
    }

    private void matchUIToVersion() {
        if (GameVersion.type == GameVersion.Type.Free) {
            NGUITools.SetActive(freeHeaderRoot, true);
            NGUITools.SetActive(paidHeaderRoot, false);
            // Height changes by 60 from its current value rather than being set outright, e.g. a
            // 500-high area becomes 440 for Free.
            contentArea.height -= 60;
        } else {
            NGUITools.SetActive(paidHeaderRoot, true);
            NGUITools.SetActive(freeHeaderRoot, false);
            contentArea.height += 60;
        }
    }
}
