using UnityEngine;

/// <summary>
/// Bobs the object up and down around where it started. speed is the fastest it moves, in units a
/// second; 0 holds it where it is.
/// </summary>
public class Oscillate : MonoBehaviour
{
	public float speed = 0.1f;
	public float height = 0.05f;

	private Vector3 origin;
	private float phase;

	private void Awake()
	{
		origin = transform.localPosition;
	}

	private void Update()
	{
		if (height <= 0f)
		{
			return;
		}
		phase += speed * Time.deltaTime / height;
		transform.localPosition = origin + Vector3.up * Mathf.Sin(phase) * height;
	}
}
