/*
 * Moves the pooled targets from where they stand to a newly chosen point set, starting each point
 * a quarter second after the previous one. The last point's arrival ends every running move and
 * reports completion.
 */
using UnityEngine;
using System.Collections;

public class LerpOneByOne : Shape
{	
	private int beatCount = 0;

	public override void prepare ()
	{
		PointShape shape = controller.requirePoints(true);
		
		points = shape.localPoints;
		targets = controller.requireTransforms(shape);
		
		origins = new Vector3[targets.Length];
		
		for (int i = 0; i < points.Length; i++)
		{
			// Targets beyond the previous shape's count start at its last point. With 3 earlier
			// points and 5 new ones, targets 3 and 4 begin at target 2's position.
			if (i >= prevShapeCount && prevShapeCount > 0)
			{
				targets[i].localPosition = targets[prevShapeCount - 1].localPosition;
			}
			origins[i] = targets[i].localPosition;
		}
		
		prevShapeCount = points.Length;
	}
	
	private const float waveInSeconds = .25f;
	public override void DrawBeat (LinePaint _line)
	{
		// Only the first beat after prepare or clear launches the moves.
		if (beatCount < 1)
		{
			float shapingDuration = waveInSeconds;
			// With beatDuration 0.5, this gives 1 / (0.5 × 0.25) = 8; doubled to a speed of 16,
			// each point takes 1/16 second to travel.
			float totalAmountOfWaves = 1/(BackgroundShapeController.beatDuration * shapingDuration);
			
			for (int i = 0; i < points.Length; i++)
			{
				StartCoroutine(drawShape(i, i * shapingDuration, totalAmountOfWaves * 2));
			}
			
			beatCount++;
			base.DrawBeat(_line);
			_line.SetColor(Color.red);
		}
	}
	
	private IEnumerator drawShape(int i, float delay, float speed)
	{
		float t = 0;
		
		yield return new WaitForSeconds(delay);
		while (t <= 1.0f)
		{
			yield return null;
			t += Time.deltaTime * speed;
			// Vector3.Lerp clamps t, so the last step lands exactly on the point.
			targets[i].localPosition = Vector3.Lerp(origins[i], points[i], t);
		}
		
		if(i == points.Length - 1)
		{
			beatCount = 0;
			StopAllCoroutines();
			complete();
		}
	}
	
	public override void clear ()
	{
		beatCount = 0;
		base.clear();
	}
}
