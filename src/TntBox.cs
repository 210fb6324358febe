using UnityEngine;

/// <summary>
/// TNT put into one of a piece's boxes (resource "TntBox", a trigger). The runner that hits it
/// sets it off: a red burst, and the run ends unless god mode or the shield is on.
/// </summary>
public class TntBox : MonoBehaviour
{
	private const string resourcePath = "TntBox";

	public static TntBox create(Transform _parent)
	{
		GameObject tnt = ResourcesHelper.LoadAndInstantiate(resourcePath, _parent.position, _parent.rotation);
		tnt.transform.parent = _parent;
		return tnt.GetComponent<TntBox>();
	}

	private void OnTriggerEnter(Collider _other)
	{
		if (_other.GetComponentInParent<RunnerPlayer>() == null)
		{
			return;
		}

		DeathParticlesSingleColor.execute(transform.position, Quaternion.LookRotation(Vector3.up), Color.red);
		Destroy(gameObject);

		if (!RunnerPlayer.godMode && !BoostShield.protectedByShield())
		{
			DeathCondition.triggerDeathCondition(DeathCondition.DeathStyle.collide);
		}
	}
}
