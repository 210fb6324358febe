/*
 * Drives the animated background line. A BPM event sets the beat interval, and on each beat the
 * current Shape draws onto the child LinePaint. When a shape reports completion through the static
 * Shape.complete callback, a randomly advanced next shape is prepared. Shapes draw through a pool
 * of 30 child target transforms: prepareTargets keeps as many active as the chosen PointShape has
 * points, and requireTransforms hands that leading slice to the shape.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BackgroundShapeController : MonoBehaviour
{
	private const int maxTargets = 30;
	
	public static float bpm;
	/// <summary>
	/// Read by shapes to time their motion; 120 bpm gives 60 / 120 = 0.5 seconds.
	/// </summary>
	public static float beatDuration;
	
	public PointShape[] pointArrays;
	
	private List<Transform> allTargetTransforms;
	private LinePaint linePainter;
	
	public Shape[] shapes;
	private Shape current;
	public int maxDrawIndex;
	public int nextCountForShapes;
	public int nextPointSet;
	public float bpmValue;
	
	void Awake ()
	{
		TempAudioController.setBpmEvent += setBpm;
		
		// Every Shape reports completion through this one static callback, which swaps in the next
		// shape.
		Shape.complete = setNext;
		
		//gets all shapes from components.
		shapes = this.gameObject.GetComponents<Shape>();
		current = shapes[0];
		
		//init targets.
		linePainter = this.gameObject.GetComponentInChildren<LinePaint>();
		allTargetTransforms = new List<Transform>();
		for (int i = 0; i < maxTargets; i++)
		{
			Transform targetItem = createTarget();
			// Targets start inactive; prepareTargets switches on only the ones a point set needs.
			allTargetTransforms.Add(targetItem); targetItem.gameObject.SetActive(false);
		}
		linePainter.setTargets(allTargetTransforms.ToArray());
	}
	
	void Start()
	{
		current.prepare();
	}
	
	private PointShape currentPoints;
	
	public void prepareTargets(int count)
	{
		// Only the slots between the old and new count are visited. Going from 3 to 5 visits
		// indices 4 and 3 and activates them; going from 5 to 3 visits the same two and
		// deactivates them; equal counts visit none. Counts above 30 index past the pool.
		for (int i = Mathf.Max(count - 1, maxDrawIndex - 1), j = Mathf.Min(count, maxDrawIndex) ; i >= j; i--)
		{
			allTargetTransforms[i].gameObject.SetActive((count > maxDrawIndex));
		}
		
		maxDrawIndex = count;
	}
	
	public Transform createTarget ()
	{
		GameObject newTarget = new GameObject("Target");
		newTarget.transform.parent = transform;
		
		return newTarget.transform;
	}

	public PointShape requirePoints(bool newPointSet)
	{
		if (newPointSet || currentPoints == null)
		{
			// Integer Random.Range excludes its upper bound, so with four point sets the running
			// index advances by 0 to 2 before the modulo picks one.
			nextPointSet += UnityEngine.Random.Range(0, pointArrays.Length - 1);
			currentPoints = pointArrays[nextPointSet % pointArrays.Length];
		}
		return currentPoints;
	}
	
	public Transform[] requireTransforms (PointShape _shape)
	{
		prepareTargets(_shape.localPoints.Length);
		// slice the list in exact size of targets
		return allTargetTransforms.GetRange(0, maxDrawIndex).ToArray();
	}

	private Shape getNext ()
	{
		// Advances by 0 to Length - 1, so the same shape can be chosen again.
		nextCountForShapes += UnityEngine.Random.Range(0, shapes.Length);
		Shape next = shapes[nextCountForShapes % shapes.Length];
		
		next.prepare();
		return next;
	}
	
	private void setNext ()
	{
		current = getNext();
	}
	
	private IEnumerator beat ()
	{
		while (this.enabled)
		{
			current.DrawBeat(linePainter);
			yield return new WaitForSeconds(beatDuration);
		}
	}
	
	public void setBpm (float _value)
	{
		if(_value <= 0) return;
		
		bpm = _value;
		
		beatDuration = 60.0f/_value;
		
		if(current != null) current.clear();
		
		// Stopping first leaves only one beat loop running, at the new interval.
		StopAllCoroutines(); StartCoroutine(beat());
	}
	
	void OnDestroy()
	{
		// Detaches from the static event so it no longer calls into this destroyed component.
		TempAudioController.setBpmEvent -= setBpm;
	}
}
