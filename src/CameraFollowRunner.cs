using UnityEngine;

/// <summary>
/// The run camera. It keeps its offset behind the runner: along the track at once, sideways and in
/// height smoothly, so lane changes and jumps don't shake the view. Its far clip follows the
/// quality setting.
/// </summary>
public class CameraFollowRunner : MonoBehaviour
{
	// Set by RunnerQuality: 70 low, 80 mid, 100 high.
	public static float farClip = 100f;
	// In the level editor the whole track is drawn, whatever the quality.
	public static bool inLevelEditorMode;
	public static Transform followCameraTransform;

	private const float editorFarClip = 1000f;

	[SerializeField]
	private Vector3 offset = new Vector3(0f, 3f, -5f);
	[SerializeField]
	private float sideFollowSpeed = 8f;
	[SerializeField]
	private float heightFollowSpeed = 4f;

	private Transform target;

	private void Awake()
	{
		followCameraTransform = transform;
	}

	public void setTarget(Transform _target, bool _immediate)
	{
		target = _target;
		if (_immediate && target != null)
		{
			transform.position = target.position + offset;
		}
	}

	private void LateUpdate()
	{
		if (camera != null)
		{
			camera.farClipPlane = inLevelEditorMode ? editorFarClip : farClip;
		}

		if (target == null)
		{
			return;
		}

		Vector3 wanted = target.position + offset;
		Vector3 position = transform.position;
		position.x = Mathf.Lerp(position.x, wanted.x, Time.deltaTime * sideFollowSpeed);
		position.y = Mathf.Lerp(position.y, wanted.y, Time.deltaTime * heightFollowSpeed);
		position.z = wanted.z;
		transform.position = position;
	}

	private void OnDestroy()
	{
		if (followCameraTransform == transform)
		{
			followCameraTransform = null;
		}
	}
}
