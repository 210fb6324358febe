/*
 * Marks points on an obstacle where coins may spawn. createStarGenerator announces every active
 * StarGenerator in an instance through starGeneratorCreated. generate spawns either one coin at a
 * random usable target or one per target and returns how many were made. The coin prefab is loaded
 * from Resources on first use and cached.
 */
using UnityEngine;

public class StarGenerator : MonoBehaviour
{
	private bool deactivated;
    public bool singleStarIsRandom = false;
	public bool ignoreBounds = false;
	public bool prioritygenerator = false;
    public bool priorityIsInverseSingleStar = false;
    public bool singleStarWithOptionalPlacement = true;
    
	public Transform[] targets;

	/// <summary>
	/// Raised once per non-deactivated generator; with no subscribers, nothing is raised.
	/// </summary>
	public static event System.Action<StarGenerator> starGeneratorCreated;

	static GameObject m_prefab;

	public static void createStarGenerator (Transform parent, GameObject instance)
	{
		if (instance == null) {
			Debug.LogError("No instance, check StarGenerator.createStarGenerator!");
		}
		if (parent == null) {
			Debug.LogError("No parent, check StarGenerator.createStarGenerator!");
		}

		StarGenerator[] starGenerators = instance.GetComponentsInChildren<StarGenerator> ();
		if (starGeneratorCreated != null && starGenerators != null) {
			for (int i = 0; i < starGenerators.Length; i++) {
				if (!starGenerators [i].deactivated) {
					starGeneratorCreated (starGenerators [i]);
				}
			}
		}
	}

	/// <summary>
	/// Loaded lazily from Resources and cached; the setter overrides the cached prefab.
	/// </summary>
	public static GameObject prefab{
		get{
			if (m_prefab == null) {
				m_prefab = (GameObject)Resources.Load ("Gold Coin 1");
			}
			return m_prefab;
		}
		set{
			m_prefab = value;
		}
	}

	public void deactivate ()
	{
		deactivated = true;
	}

	// Returns instance count
	public virtual int generate ()
	{
		int count = 0;

        // The single-star flag is randomized first, because the priority flag may be derived from
        // it.
        if (singleStarIsRandom)
        {
            singleStarWithOptionalPlacement = RandomValvorio.boolean(false);
        }

        if (priorityIsInverseSingleStar)
        {
            prioritygenerator = !singleStarWithOptionalPlacement;
        }
		if (singleStarWithOptionalPlacement) {
			int _randomIndex = RandomValvorio.Range(0, targets.Length);
			count += generateItem(_randomIndex, transform);
		}else {
			for (int i = 0; i < targets.Length; i++) {
				count += generateItem (i, transform);
			}
		}
			
		return count;
	}

	/// <summary>
	/// With single placement and bounds on, the scan starts at _index and wraps around, returning
	/// the first target whose world position has Y in (0, 2.9) and X in (-1.1, 1.1), or null. With
	/// 3 targets and index 2, it checks 2, 0, then 1.
	/// </summary>
	Transform getSafe (int _index, Transform _parent)
	{
		if (singleStarWithOptionalPlacement == false || ignoreBounds == true) {
			return targets [_index];
		} else {
			Transform optional = null;
			for (int i = 0; i < targets.Length; i++) {
				int index = (i + _index) % targets.Length;
				Vector3 pos = targets[index].position;
				if (pos.y > 0 && pos.y < 2.9f && 
                    pos.x > -1.1f && pos.x < 1.1f) {
					optional = targets [index];
					break;
				} 
			}
			return optional;
		}
	}

	protected int generateItem (int index, Transform parent)
	{
		Transform safeReference = getSafe (index, parent);
		// A true-null test that bypasses Unity's overloaded equality; null means no usable target,
		// so nothing spawns.
		if (object.ReferenceEquals (safeReference, null)) {
			return 0;
		} else {
			GameObject star = (GameObject)Instantiate (prefab);
			star.transform.position = safeReference.position;
			star.transform.parent = parent;
			return 1;
		}
	}

	/// <summary>
	/// Reports the expected coin count; a single-star generate can still produce 0 when no target
	/// is in bounds.
	/// </summary>
	public virtual int getCount ()
	{
		if (targets != null) {
			if (singleStarWithOptionalPlacement) {
				return 1;
			} else {
				return targets.Length;
			}
		} else {
			Debug.LogError ("no targets fo stars");
			return 0;
		}
	}
}
