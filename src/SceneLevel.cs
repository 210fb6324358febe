/*
 * Level that takes its length from a serialized value and adds its content by loading a scene
 * additively.
 */
using UnityEngine;
using System.Collections;

public class SceneLevel : Level
{
	[SerializeField]
	protected float serializedLength;
	public string sceneName;

	public void setLength( float _length)
	{
		serializedLength = _length;
	}

	/// <summary>
	/// Waits one frame before loading, then calls loadCompleteAction right after starting the
	/// additive load.
	/// </summary>
	protected virtual IEnumerator Start()
	{
		length = serializedLength;
		yield return null;

		Application.LoadLevelAdditive( sceneName);
		loadCompleteAction();
	}
}
