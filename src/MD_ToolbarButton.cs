/*
 * A toolbar button that forwards clicks to its toolbar by ID and shows a selected or unselected
 * look: scale 1.2 with the theme's highlight colour, or scale 1 with the dimmed colour. MyState
 * holds 0 or 1; the activate and deactivate methods change it only on a real transition, and theme
 * changes redraw the look for the current state.
 */
using UnityEngine;

public class MD_ToolbarButton : MonoBehaviour {
	
	public int MyID;
	public int MyState;
	
	public MD_Toolbars MainToolbarScript;
	
	[SerializeField] UISprite IconSprite;
	
	private Color IconOn_COLOR;
	private Color IconOff_COLOR;
	
	// Use this for initialization
	void Start ()
	{
		// Removing first keeps a repeated Start from subscribing twice. The event is static, so
		// OnDestroy removes the handler again.
		UIColors.themeChangedEvent -= updateTheme;
		UIColors.themeChangedEvent += updateTheme;
		
		// Button 0 starts selected; the others are only dimmed, with MyState unchanged.
		if(MyID == 0)
		{
			Activate_ButtonGraphixs();
		}
		else
		{
			visualOff();
		}
	}
	
	void OnDestroy()
	{
		UIColors.themeChangedEvent -= updateTheme;
	}
	
	void updateTheme()
	{
		if(MyState == 0)
		{
			visualOff();
		}
		else
		{
			visualOn();
		}
	}
	
	public void TheyClickedMe()
	{
		MainToolbarScript.MenuButtonPressed(MyID);
	}
	
	
	[ContextMenu("Set as selected")]
	public void Activate_ButtonGraphixs()
	{
		if(MyState == 0)
		{
			 MyState = 1;
			 visualOn();	
		}
	}
	
	void visualOn()
	{
		gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		TweenColor.Begin(IconSprite.gameObject, .1f, UIColors.onSurfaceHighlight);
	}
	
	void visualOff()
	{
		gameObject.transform.localScale = new Vector3(1, 1, 1);
		TweenColor.Begin(IconSprite.gameObject, .1f, UIColors.onSurfaceDimmed);
	}
	
	
	[ContextMenu("Set as deselected")]
	public void DeActivate_ButtonGraphixs()
	{
		if(MyState == 1)
		{
			 MyState = 0;
			 visualOff();
		}
	}
	
}
