/*
 * Plays a one-beat scale animation: DrawBeat starts a coroutine that multiplies the starting local
 * scale by an AnimationCurve, and the isactive flag blocks a new run until it finishes.
 */
using UnityEngine;
public class ScaleShape : Shape
{
	float pingPong = 0;

	Vector3 scale;

	public AnimationCurve curve;

	bool isactive=false;

    public override void DrawBeat(LinePaint _line)
    {
        if (!isactive)
        {
            isactive = true;
            StartCoroutine(drawShape());
            // Runs right after the coroutine starts, so completion is signalled before the
            // animation ends.
            completeShape();
        }
    }

    System.Collections.IEnumerator drawShape()
    {
        float t = 0;

        // t reaches 1 after one beat; a beatDuration of 0.5 gives speed 2.
        float speed = 1/BackgroundShapeController.beatDuration;

        scale = transform.localScale;
        while (t <= 1.0f)
        {
            yield return null;
            t += Time.deltaTime * speed;
            transform.localScale = scale * curve.Evaluate(t);
        }
        isactive = false;
    }

    public override void clear()
    {
        isactive = false;
        // Resets to unit scale, not to the scale captured in drawShape.
        transform.localScale = Vector3.one;
        base.clear();
    }
}
