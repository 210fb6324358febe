/*
 * Sets up a floor level scene. In play mode the edit quad is hidden, and when the game isn't
 * initialized the scene builds its own test setup and loads the runner scene on top. setGrid sizes
 * and tiles the quad for edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FloorSceneLevel : MonoBehaviour {

	public Transform quad;
	public bool updateNow;
	public static bool editMode;
	public Transform floorObject;
	
	public int rows = 50;
	private int columns = 3;
	
	void Awake()
	{
		if(Application.isPlaying)
		{
			
			quad.gameObject.SetActive(false);
			
			if(!Game.initialized)
			{
				gameObject.AddComponent<TimeFreeze>();
				GameObject go = new GameObject("ScenePlayData");
				go.AddComponent<ScenePlayData>();
				OnRenderObjectTest.Initialize();
				CameraFollowRunner.inLevelEditorMode = true;
				RunnerSetupObject.destroy();
				// The static editMode flag stays set for the rest of the session.
				editMode = true;
				Application.LoadLevelAdditive("runner");
			}
		}
	}
	
	public void setGrid(int columns,int rows)
	{
		// The method's parameters, not the fields, size the grid; columns 3 and rows 50 give a
		// quad centred at (1.5, 0, 25).
		quad.localScale = new Vector3(columns,rows,rows);
		
		float x = columns * 0.5f;
		float z = rows * 0.5f;
		
		quad.transform.localPosition = new Vector3(x,0,z);
		
		// Changes the shared material, so every quad using it gets one texture tile per cell.
		quad.renderer.sharedMaterial.mainTextureScale = new Vector2(columns,rows);
	}
}
