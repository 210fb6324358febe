/*
 * Builds the award list view from a prefab and fills its grid with one instantiated AwardItem row
 * per ItemDefinition. It raises positiveEvent when its button is pressed.
 */
using UnityEngine;

public class ValvorioAwardListDialogUI : MonoBehaviour {

    private const string ITEM_PREFAB = "AwardItem";

    public event System.Action positiveEvent;

    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private UILabel buttonLabel;
    
    public static ValvorioAwardListDialogUI create() {
        return create("ValvorioAwardListDialogUI");
    }

    /// <summary>
    /// A missing prefab or component leaves newInstance null, and the next line throws. After
    /// reparenting under the dialog root, the instance moves 1600 units along local -z and its
    /// scale is reset to one.
    /// </summary>
    public static ValvorioAwardListDialogUI create(string _prefabname) {
        ValvorioAwardListDialogUI newInstance = ResourcesHelper.InstantiateGetComponent<ValvorioAwardListDialogUI>(_prefabname);
        newInstance.transform.parent = ValvorioDialogUIRoot.getDialogRoot();
		newInstance.transform.localPosition += Vector3.back * 1600f;
        newInstance.transform.localScale = Vector3.one;
        return newInstance;
    }

    public void destroy() {
        this.buttonLabel = null;
        Destroy(this.gameObject);
    }

    public void setItems(ItemDefinition[] _items) {
        for (int i = 0; i < _items.Length; ++i) {
            ItemDefinition item = _items[i];
            // Throws when the AwardItem prefab lacks ValvorioListItemUI, because
            // InstantiateGetComponent returns null.
            ValvorioListItemUI itemUI = ResourcesHelper.InstantiateGetComponent<ValvorioListItemUI>(ITEM_PREFAB);
            itemUI.transform.parent = grid.transform;
            itemUI.transform.localScale = Vector3.one;
            itemUI.setLeft(item.leftText);
            itemUI.setRight(item.rightText);
        }
        // Runs once after all rows are parented, so the grid lays them out in one pass. An empty
        // array adds no rows.
        grid.Reposition();
    }

    public void setButtonLabel(string _text) {
        this.buttonLabel.text = _text;
    }

    public void UI_onPositivePress() {
        if (positiveEvent != null) {
            positiveEvent();
        }
    }

    /// <summary>
    /// Holds the two strings that one row shows; setItems copies them into the row's left and right
    /// labels.
    /// </summary>
    public class ItemDefinition {
        public string leftText;
        public string rightText;

        public ItemDefinition(string _left, string _right) {
            this.leftText = _left;
            this.rightText = _right;
        }
    }
}
