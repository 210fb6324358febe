	/*
	 * Keeps one Vectrosity line following a set of target transforms. Each LateUpdate copies the
	 * world positions of the first maxIndex targets into the line and redraws it.
	 */
	using UnityEngine;
using Vectrosity;

public class LinePaint : MonoBehaviour
{
	private VectorLine line;
	public Material lineMaterial;
	public float width;	
	public int maxIndex;
	
	//targets are transform holders, they don't have to be on the screen
	public Transform[] targets;
	
	void Awake()
	{
		// Integer division, so a 1080-pixel-wide screen gives 72.
		width = Screen.width/15;
		//compatible with all device sizes
		line = new VectorLine("Line", new Vector3[2], lineMaterial, width, LineType.Continuous, Joins.Weld);
		VectorLine.SetCanvasCamera(Camera.main);
	}
	
	public void SetMaterial(Material _m)
	{
		line.material = _m; line.Draw();
	}
	
	public void SetColor(Color _c)
	{
		line.SetColor(_c); line.Draw();
	}
	
	public void setTargets(Transform[] _targets)
	{
		targets = _targets;
	}
	
	/// <summary>
	/// The line must hold maxIndex points before LateUpdate writes into points3.
	/// </summary>
	public void setMaxCount(int _count) { maxIndex = _count; line.Resize(maxIndex);}
	
	void LateUpdate ()
	{
		// Nothing is drawn until targets are set and a nonzero count is given.
		if (targets == null || maxIndex == 0) { return; }
		
		for (int i = 0; i < maxIndex; i++) { line.points3[i] = targets[i].position; }
		line.Draw();
	}
}
