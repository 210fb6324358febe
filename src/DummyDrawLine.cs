/*
 * A debug helper that draws one PointShape's points as a red Vectrosity line each time the D key
 * is released.
 */
using UnityEngine;
using Vectrosity;

public class DummyDrawLine : MonoBehaviour {

	public PointShape shape;
	
	private VectorLine line;
	// Use this for initialization
	void Start () {
		line = new VectorLine("test", new Vector3[2], null, 5, LineType.Continuous, Joins.Weld);
		line.color = Color.red;
	}
	
	private void Drawpoints()
	{
		// Resizing first gives points3 one slot per shape point before the copy.
		line.Resize(shape.localPoints.Length);
		
		for (int i = 0; i < shape.localPoints.Length; i++)
		{
			line.points3[i] = shape.localPoints[i];
		}
		
		line.Draw();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.D))
		{
			Drawpoints();
		}
	}
}
