using UnityEngine;

/// <summary>
/// Disables the game object once its particle system is no longer alive
/// </summary>
public class DisableAfterParticleSystemComplete : MonoBehaviour
{
	private ParticleSystem m_particles;

	private void Start()
	{
		m_particles = gameObject.GetComponent<ParticleSystem>();
	}

	void Update()
	{
		// IsAlive(false) ignores child systems, so children may be cut off when the parent
		// finishes first.
		if (!m_particles.IsAlive(false)) gameObject.SetActive(false);
	}

}
