/*
 * Colours a widget from the current UI theme by its style element and recolours it whenever the
 * theme changes. In edit mode Start returns early, so no subscription is made.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StyleElement : MonoBehaviour {
	
	[SerializeField]
	UIWidget widget;
	
	[SerializeField]
	UIColors.Element style;
	
	void Start()
	{
		if(!Application.isPlaying) return;
		
		// Falls back to a UIWidget on the same object when none is assigned.
		if(widget == null)
			widget = GetComponent<UIWidget>();
		
		UIColors.themeChangedEvent -= updateTheme;
		UIColors.themeChangedEvent += updateTheme;
		
		updateTheme();
	}
	
	void OnDestroy()
	{
		UIColors.themeChangedEvent -= updateTheme;
	}
	
	void updateTheme()
	{
		widget.color = UIColors.getColor(style);
	}
}
