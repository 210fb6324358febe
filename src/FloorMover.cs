/*
 * Places a floor segment ahead of the level's floor end point by its index and moves it forward as
 * the player passes. It returns to that start point whenever the spawn position changes.
 */
using UnityEngine;

public class FloorMover : MonoBehaviour {
	
	public Vector3 origin;
	
	public int index;
	float offset = 150;
	float length = 50;
	
	float cameraView = 50;
	
	void Awake()
	{
		BoostCheckPoint.spawnPositionChanged += OnReset;
	}
	
	void Start()
	{
		Vector3 v = LevelParent.floorEndPoint;
		// Index 1 with length 50 puts the segment 100 units past the end point.
		v.z+=(length * index + length);
		origin = v;
		
		transform.position = v;
	}
	
	void Update () 
	{
		if(RunnerPlayer.zPosition > transform.position.z + cameraView)
		{
			// The jump of 150 equals three segment lengths, so three segments with indices 0–2
			// leapfrog each other.
			transform.setZ(transform.position.z + offset);
		}
	}
	
	void OnReset()
	{
		transform.position = origin;
	}
	
	void OnDestroy()
	{
		BoostCheckPoint.spawnPositionChanged -= OnReset;
	}
}
