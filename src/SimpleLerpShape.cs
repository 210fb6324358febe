/*
 * Moves transforms from their current positions to a point shape's local points over beats.
 * prepare fetches points and transforms from the controller and records origins; DrawBeat counts
 * beats, re-preparing and starting a lerp on chosen beats, then calls complete after numbeats+1
 * beats and restarts the count.
 */
using UnityEngine;
using System.Collections;

public class SimpleLerpShape : Shape {

	int beatCount = 0;

	public int numbeats;

	public bool everySecondBeat;

	public override void prepare()
	{
		PointShape ps =controller.requirePoints(true);
		points = ps.localPoints;
		targets = controller.requireTransforms(ps);
		
		origins = new Vector3[targets.Length];

        for (int i = 0; i < points.Length; i++)
        {
            // Extra targets start at the previous shape's last point; with prevShapeCount 3 and 5
            // points, targets 3 and 4 start at target 2.
            if (i >= prevShapeCount && prevShapeCount > 0)
            {
                targets[i].localPosition = targets[prevShapeCount - 1].localPosition;
            }
            origins[i] = targets[i].localPosition;
        }
        prevShapeCount = points.Length;

    }
	
	public override void DrawBeat ( LinePaint _line )
	{
		if (beatCount < numbeats)
		{
			// With everySecondBeat only odd beats animate.
			if (beatCount%2 == 1 || !everySecondBeat)
			{
				if (beatCount > 0)
				{
					prepare ();
				}
				StartCoroutine ( drawShape() );	
			}	
			base.DrawBeat(_line);
			_line.SetColor(color);
		}
		beatCount ++;
		if (beatCount == numbeats+1)
		{
			complete();
			beatCount = 0;
		}
	}

	System.Collections.IEnumerator drawShape()
	{
		float t = 0;
		
		float speed = 1/BackgroundShapeController.beatDuration;
		// Doubling speed makes the lerp finish in half a beat.
		if (!everySecondBeat)
			speed *= 2;

        int count = targets.Length;

        while(t <= 1.0f)
		{
			yield return null;
			t += Time.deltaTime * speed;

            int i = 0;
            while (i < count)
			{
				targets[i].localPosition = Vector3.Lerp(origins[i], points[i] , t );
                i++;
            }
        }
	}

	public override void clear()
	{
		beatCount = 0;
        base.clear();
    }

}
