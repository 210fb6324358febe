/*
 * Builds 100 randomly colored star points in a disk of radius 8 on the local XY plane and draws
 * them as a Vectrosity point set that follows this transform.
 */
using UnityEngine;
using Vectrosity;

public class BackgroundStarsVectrosity : MonoBehaviour {

	public Color32[] allColors;
	public Material starsMaterial;

	Vector3[] points;
	Color32[] colors;
	VectorPoints stars;

	void Start () {
	
		createPoints (100, 20);

		stars = new  VectorPoints ("stars", points, null, 5.0f);
		stars.SetColors(colors);
		stars.drawTransform = transform;
	}


	void createPoints(int count, float range)
	{
		points = new Vector3[count];
		colors = new Color32[count];
		for(int i = 0; i < points.Length; i ++)
		{
			points[i] = Random.insideUnitCircle * 8.0f;
			// allColors must hold at least one color.
			colors[i] = allColors[Random.Range (0, allColors.Length)];
		}
	}


	// Update is called once per frame
	void Update () {
	
	}
}
