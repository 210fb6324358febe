/*
 * Sets every listed widget to one colour, either when play starts or from the Set Colors context
 * menu in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StyleElementTester : MonoBehaviour {
	
	[SerializeField]
	UIWidget[] widgets;
	
	public Color color;
	
	void Start()
	{
		if(!Application.isPlaying) return;
		
		updateTheme();
	}
	
	
	[ContextMenu("Set Colors")]
	void updateTheme()
	{
		foreach(UIWidget w in widgets)
		{
			w.color = color;
		}
	}
}
