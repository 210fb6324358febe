using UnityEngine;

/// <summary>
/// Turns an averaged swipe (screen pixels, y up) into the nearest of the four swipe directions.
/// </summary>
public class Compass : MonoBehaviour
{
	/// <summary>
	/// The larger axis wins; no movement, or an exact diagonal, gives none, as
	/// RunnerInput.parseTouchDirection does.
	/// </summary>
	public RunnerInput.MoveDirection ClosestDirectionTransfrom(Vector3 _avgSwipe)
	{
		float x = Mathf.Abs(_avgSwipe.x);
		float y = Mathf.Abs(_avgSwipe.y);

		if (x > y)
		{
			return (_avgSwipe.x > 0) ? RunnerInput.MoveDirection.right : RunnerInput.MoveDirection.left;
		}
		if (y > x)
		{
			return (_avgSwipe.y > 0) ? RunnerInput.MoveDirection.up : RunnerInput.MoveDirection.down;
		}
		return RunnerInput.MoveDirection.none;
	}
}
