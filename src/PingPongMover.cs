/*
 * Moves objects from a start point by three optional curves sampled over time. A mover with
 * targets hands copies of its curves and settings to each target, then removes itself. Copies can
 * run only while visible.
 */
using UnityEngine;

public class PingPongMover : MonoBehaviour {

	public GameObject[] targets;
	public static int ids;
	
	public AnimationCurve xMovement;
	public AnimationCurve yMovement;
	public AnimationCurve zMovement;
	
	bool movex;
	bool movey;
	bool movez;
	
	public float startTime;
	
	public bool startOnBecameVisible;
	
	Rigidbody r;
	
	Vector3 origin;
	void Awake()
	{
		
		if(targets != null && targets.Length > 0)
		{
			foreach(GameObject o in targets)
			{
				// AddComponent runs the new mover's Awake at once; its targets array is still
				// empty then, so it doesn't copy further.
				PingPongMover p = o.AddComponent<PingPongMover>();
				p.copyFrom(this);
			}
			
			Destroy(this);
		}
	}

	void Start()
	{
		origin = transform.position;
		// A mover without targets moves itself along its own curves.
		movex = xMovement != null;
		movey = yMovement != null;
		movez = zMovement != null;
		evealueateAtTime(startTime);
	}
	
	public void copyFrom(PingPongMover _mover)
	{
		r = gameObject.AddComponent<Rigidbody>();
		r.isKinematic = true;
		r.useGravity = false;
		xMovement = _mover.xMovement;
		yMovement = _mover.yMovement;
		zMovement = _mover.zMovement;
			
		movex = xMovement != null;
		movey = yMovement != null;
		movez = zMovement != null;

		startTime = _mover.startTime;
		startOnBecameVisible = _mover.startOnBecameVisible;
		// Starts disabled; the visibility callbacks enable and disable it, so FixedUpdate runs
		// only while the object is visible.
		if(startOnBecameVisible)
		enabled = false;
	}

	void OnBecameVisible()
	{
		enabled = true;
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
	}
	
	void FixedUpdate () 
	{
		// startTime shifts the phase: with startTime 2, the curves are sampled at time 2 when the
		// game starts.
		evealueateAtTime(Time.time + startTime);
	}
	
	void evealueateAtTime(float time)
	{
		Vector3 final = Vector3.zero;
		
		if(movex)
		{
			final.x = xMovement.Evaluate(time); 
		}
		
		if(movey)
		{
			final.y = yMovement.Evaluate(time); 
		}
		
		if(movez)
		{
			final.z = zMovement.Evaluate(time); 
		}
		
		// Axes without a curve keep an offset of 0 from the start point.
		transform.position = origin + final;
	}
}
