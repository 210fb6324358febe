/*
 * Builds a continuous Vectrosity line from a text asset's point bytes, draws it following this
 * transform, and lets callers recolor it or toggle its visibility.
 */
using UnityEngine;
using Vectrosity;

public class Vector3dObject : MonoBehaviour {

	VectorLine line;
	
	public TextAsset shape;
	
	public Material m;
	
	public Color color;

	public float width;

	void Start()
	{
		line = new VectorLine("line",VectorLine.BytesToVector3Array( shape.bytes),m,width, LineType.Continuous,Joins.Fill);
		line.SetColor(color);
		line.drawTransform = transform;

		line.Draw3DAuto ();

	}

	public void show()
	{
		line.active = true;
		gameObject.SetActive (false);
	}

	public void setColor(Color _c)
	{
		 line.SetColor(_c);
	}


	public void hide()
	{
		line.active = false;
	}

	


}
