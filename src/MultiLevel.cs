/*
 * Builds one level from several level prefabs loaded from Resources under "Levels/". They are
 * loaded one at a time and placed end to end along z. Each child's loadCompleteAction points back
 * to onComplete, so the next load starts only when the previous child reports completion.
 */
using UnityEngine;

public class MultiLevel : Level
{
	[SerializeField]
	public string[] levels;
	[SerializeField]
	public bool shuffleOrderBeforeInstantiation = false;

	private int loadIndex;
	private Level loadTarget;
	private Vector3 position = Vector3.zero;

	private void Start()
	{
		loadMax = levels.Length;

		if( shuffleOrderBeforeInstantiation)
		{
			levels = ArrayTools.shuffle(levels);
		}

		onComplete();
	}

	/// <summary>
	/// Adds the finished child's length and moves the next spawn point to it. With length starting
	/// at 0 and children of 10 and 20, they sit at z 0 and z 10 and the total becomes 30. After the
	/// last child, it calls this level's own loadCompleteAction.
	/// </summary>
	private void onComplete()
	{
		if( loadTarget != null)
		{
			length += loadTarget.length;
			position.z = length;
		}

		if( loadIndex < levels.Length)
		{
			loadState = loadIndex + 1;

			if( loadStateChangedHandler != null)
			{
				loadStateChangedHandler( loadState, loadMax);
			}

			GameObject nextLevel = ResourcesHelper.LoadAndInstantiate( string.Concat("Levels/", levels[loadIndex]), position, Quaternion.identity);
			loadTarget = nextLevel.GetComponent<Level>();
			nextLevel.transform.parent = transform;
			loadTarget.loadCompleteAction = onComplete;
			loadIndex++;
		}
		else
		{
			loadTarget = null;

			if( loadCompleteAction != null)
			{
				loadCompleteAction();
			}
		}
	}
}
