/*
 * Keeps a label showing the inventory's gear count text and refreshes it on every unlock. If the
 * inventory is not initialized at Start, a one-shot handler does the first refresh once it is.
 * OnDestroy removes both subscriptions.
 */
using UnityEngine;

public class CostumeCount : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    void Start()
    {
        GearCategory.gearUnlockedEvent -= updateCount;
        GearCategory.gearUnlockedEvent += updateCount;
        if(GearInventory.isInitialized)
        {
            updateCount();
        }
        else
        {
            GearInventory.initializationCompleteEvent -= firstUpdate;
            GearInventory.initializationCompleteEvent += firstUpdate;
        }
    }

    private void OnDestroy()
    {
        GearInventory.initializationCompleteEvent -= firstUpdate;
        GearCategory.gearUnlockedEvent -= updateCount;
    }

    void firstUpdate()
    {
        GearInventory.initializationCompleteEvent -= firstUpdate;
        updateCount();
    }

    void updateCount()
    {
        // Reads GearInventory.Instance, which is why Start defers the first call until
        // initialization completes.
        label.text = GearInventory.Instance.getGearCountText();
    }
}
