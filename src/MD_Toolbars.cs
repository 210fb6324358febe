/*
 * Switches between category panels on a toolbar press, sliding the old panel off one side and the
 * new one in from the other. Every press is first broadcast through the static menuSelectionEvent,
 * even a press on the current menu. Index order sets the direction: a higher index enters from
 * FarRIGHT_OBJ while the old panel leaves toward FarLEFT_OBJ, and a lower index does the reverse.
 * The leaving panel is deactivated by onComplete when its tween ends.
 */
using UnityEngine;
using System.Collections;


public class MD_Toolbars : MonoBehaviour {
	
	
	public static event System.Action<int> menuSelectionEvent;
	
	private const int MENU_LEVELS = 0;
	
	public int CurrentMenu = new int();
	
	[SerializeField] UILabel TopMenuLabel;
	[SerializeField] string[] MenuNamesArray;
	
	public MD_ToolbarButton[] BotBarButtonScripts;
	
	
	public Color BotIcon_Selected_Color;
	public Color BotIcon_NotSelected_Color;
	
		[SerializeField]GameObject[] CategoryRoots;
		
		[SerializeField]GameObject FarLEFT_OBJ;
		[SerializeField]GameObject FarRIGHT_OBJ;
	
	
	Hashtable ht_MoveTO_A = new Hashtable();
	Hashtable ht_MoveTO_B = new Hashtable();
	
	// Use this for initialization
	private void Awake() 
	{
		ht_MoveTO_A.Add("time", 	.5f);
        ht_MoveTO_A.Add("position", new Vector3(30, 0, 0));
   	    ht_MoveTO_A.Add("islocal", 	true);	
   	    ht_MoveTO_A.Add("ignoretimescale", 	true);
		
		
		
		// iTween calls onComplete on this object with oncompleteparams, which each press sets to
		// the leaving panel.
		ht_MoveTO_A.Add("oncomplete", 	"onComplete");
        ht_MoveTO_A.Add("oncompletetarget", 	gameObject);
   	    ht_MoveTO_A.Add("oncompleteparams", 	null);
	
	
		ht_MoveTO_B.Add("time", 	.5f);
        ht_MoveTO_B.Add("position", new Vector3(30, 0, 0));
   	    ht_MoveTO_B.Add("islocal", 	true);	
   	    ht_MoveTO_B.Add("ignoretimescale", 	true);
	}
	
	private void onComplete(GameObject _go)
	{
		NGUITools.SetActive(_go, false);
	}
	
	public void MenuButtonPressed(int _whoPressed) {
		
		if(menuSelectionEvent != null)
		{
		 	menuSelectionEvent(_whoPressed);
		} 
		
		// Re-pressing the selected menu stops here, after the event but before any panel or button
		// changes.
		if(_whoPressed == CurrentMenu)
			return;
		
		GameObject oldCAT = CategoryRoots[CurrentMenu];
		GameObject newCAT = CategoryRoots[_whoPressed];
		
		if(TopMenuLabel!=null)
		{
		TopMenuLabel.text = MenuNamesArray[_whoPressed];
		}
		NGUITools.SetActive(newCAT, true);
		
		// Example: on menu 1, pressing 3 puts panel 3 at FarRIGHT_OBJ and slides it to the origin
		// while panel 1 slides to FarLEFT_OBJ; pressing 0 mirrors this.
		if(_whoPressed>CurrentMenu)
		{
			//remove left
			newCAT.transform.localPosition = FarRIGHT_OBJ.transform.localPosition;
			
			ht_MoveTO_A.Remove("position");
	        ht_MoveTO_A.Add("position", FarLEFT_OBJ.transform.localPosition);
			
			ht_MoveTO_A["oncompleteparams"] = oldCAT;
			
			ht_MoveTO_B.Remove("position");
	        ht_MoveTO_B.Add("position", Vector3.zero);
			
			iTween.MoveTo(oldCAT, ht_MoveTO_A);
			iTween.MoveTo(newCAT, ht_MoveTO_B);
		}
		else
		{
			//remove right
			//load new left
			newCAT.transform.localPosition = FarLEFT_OBJ.transform.localPosition;
			
			ht_MoveTO_A.Remove("position");
	        ht_MoveTO_A.Add("position", FarRIGHT_OBJ.transform.localPosition);
			
			ht_MoveTO_A["oncompleteparams"] = oldCAT;
			
			ht_MoveTO_B.Remove("position");
	        ht_MoveTO_B.Add("position", Vector3.zero);
			iTween.MoveTo(oldCAT, ht_MoveTO_A);
			iTween.MoveTo(newCAT, ht_MoveTO_B);
		}
		
		BotBarButtonScripts[_whoPressed].Activate_ButtonGraphixs();
		BotBarButtonScripts[CurrentMenu].DeActivate_ButtonGraphixs();
		
		CurrentMenu = _whoPressed;
		
	}
	

}
