/*
 * Places a jittered grid of colored particle stars behind the scene. It also slowly drifts and
 * tilts the object toward a new random target every five seconds. CreatePoints rebuilds the grid
 * at start and again on each track load.
 */
using UnityEngine;

public class BackgroundStars : MonoBehaviour {

	ParticleSystem.Particle[] points;
	Vector3 startPosition;
	Vector3 targetPosition;
	Vector3 targetRotation;

	float moveSpeed = 0.05f;
	float roateSpeed = 0.05f;

	int colCount = 7;
	int ROWCOUNT = 7;


	void Start () {

		particleSystem.renderer.material.renderQueue = 1000;

		CreatePoints ();

		// The first target comes after one second, then one every five; Update eases toward
		// whichever target is current.
		InvokeRepeating ("setTargetPosition", 1.0f, 5.0f);

		targetRotation = transform.localEulerAngles;

		Game.trackLoaded += CreatePoints;
	}
	
	
	void CreatePoints () {
		CreateGrid ();
		particleSystem.SetParticles (points, points.Length);
	}


	void createPoint(Vector3 position, int i)
	{
		points [i].position = position;

		points[i].color = LevelColors.blinkColors[Random.Range(0, LevelColors.blinkColors.Length)];
		points[i].size = Random.Range(0.05f, 0.1f);

		points [i].axisOfRotation = Vector3.forward;
		points [i].rotation = Random.Range (0, 90);
	}


	void CreateGrid()
	{
		int row = 0, col = 0;
		int i = 0;

		points = new ParticleSystem.Particle[colCount * ROWCOUNT];

		for(row = 0; row < ROWCOUNT; row++)
		{
			col = 0;
			while(col < colCount)
			{
				// col is raised before use, so getPoint sees columns 1 through colCount.
				col++;
				createPoint(getPoint(row, col), i);
				i++;
			}
		}	
	}


	Vector3 getPoint(int row, int col)
	{
		// With the 7×7 counts, rows give -7 to 5 and columns 1–7 give -5 to 7. These land on Y and
		// X at a fixed depth of -9, each nudged by up to one unit.
		float z = -colCount + row*2;
		float x = -ROWCOUNT + col*2;
		Vector2 offset = Random.insideUnitCircle * 1.0f;
		return new Vector3(x + offset.x, z + offset.y, -9.0f);
	}


	
	void setTargetPosition() 
	{
		targetPosition = new Vector3(Random.Range(-0.5f,0.5f), Random.Range(-0.5f,0.5f), Random.Range(1f,3));
		targetRotation = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, Random.Range (-45.0f, 45.0f));
	}


	// Update is called once per frame
	void Update () 
	{
		// Unscaled time keeps the drift going while the time scale is zero.
		transform.localPosition = Vector3.MoveTowards (transform.localPosition, targetPosition, Time.unscaledDeltaTime * moveSpeed);
		transform.localEulerAngles = Vector3.MoveTowards (transform.localEulerAngles, targetRotation, Time.unscaledDeltaTime * roateSpeed);
	}

	void OnDestroy()
	{
		Game.trackLoaded -= CreatePoints;
	}
}
