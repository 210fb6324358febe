using UnityEngine;

public class DisplaySize {
    protected static DisplaySize _instance;

    public UIRoot uiRoot;
	
	//Calculate integer values to make sure we're sampling from at least one pixel in getTouch methods
    public float width;
    public float height;
    public int widthInt;
    public int heightInt;

    public static DisplaySize instance {
        get {
            // Created lazily; uiRoot has to be set before CalculateSize is called.
            if (_instance == null) {
                _instance = new DisplaySize();
            }
            return _instance;
        }
    }

    public void CalculateSize() {
		
		// Converts screen pixels into NGUI virtual units, scaled so the height equals
		// activeHeight.
		float ratio = (float)uiRoot.activeHeight / Screen.height; 
        // Rounding up keeps each size at least one unit, for example 1024 by 768 with activeHeight
        // 640 gives 854 by 640.
        widthInt = Mathf.CeilToInt(Screen.width * ratio);
        heightInt = Mathf.CeilToInt(Screen.height * ratio);
        width = widthInt;
        height = heightInt;
    }
}
