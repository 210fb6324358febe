using System;
using UnityEngine;

/// <summary>
/// One way of animating the menu background line, stepped by BackgroundShapeController once per
/// beat. A shape that is done calls complete, and the controller picks the next shape.
/// </summary>
public class Shape : MonoBehaviour
{
	// Set by the controller to its setNext.
	public static Action complete;

	// Point count of the shape prepared last, so the next shape can grow out of its end.
	protected static int prevShapeCount;

	public BackgroundShapeController controller;
	public Color color = Color.white;

	protected Vector3[] points;
	protected Transform[] targets;
	protected Vector3[] origins;

	protected virtual void Awake()
	{
		// Shapes sit on the controller's own object.
		if (controller == null)
		{
			controller = GetComponent<BackgroundShapeController>();
		}
	}

	public virtual void prepare()
	{
	}

	/// <summary>
	/// Lets the line draw through as many targets as this shape moves.
	/// </summary>
	public virtual void DrawBeat(LinePaint _line)
	{
		if (targets != null)
		{
			_line.setMaxCount(targets.Length);
		}
	}

	/// <summary>
	/// Stops whatever this shape is animating, e.g. when the tempo changes.
	/// </summary>
	public virtual void clear()
	{
		StopAllCoroutines();
	}

	protected void completeShape()
	{
		if (complete != null)
		{
			complete();
		}
	}
}
