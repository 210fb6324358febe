/*
 * Keeps one shared lightning particle emitter, created by Init from a Resources prefab, and emits
 * a single particle with a caller-chosen lifetime at a given position. The object hides itself
 * once its particle system stops playing, and the next execute wakes it again.
 */
using UnityEngine;

public class LightningParticles : MonoBehaviour 
{
	static private LightningParticles emiterObject;
	
	private ParticleSystem m_system;
	
	/// <summary>
	/// To reduse reallocation during each  emission
	/// </summary>
	private int maxParticlesCount = 20;
	
	void Awake()
	{
		m_system = particleSystem;
		m_system.maxParticles = maxParticlesCount;
	}
	
	public static void Init()
	{
		// Destroys any earlier emitter so only one exists.
		Clear();
		GameObject _go = GameObject.Instantiate( Resources.Load( "LightningSystem" ) as GameObject) as GameObject;
		emiterObject = _go.GetComponent<LightningParticles>();
	}
	
	public static void Clear()
	{
		if( emiterObject != null )  GameObject.Destroy(emiterObject.gameObject);
	}
	
	public static void execute(Vector3 position, float lifetime)
	{
		if (emiterObject != null) 
		{
			if( !emiterObject.gameObject.activeSelf ) 
			{
					emiterObject.gameObject.SetActive(true);
			}
			
			emiterObject.transform.position = position;
			emiterObject.executeParticles(lifetime);
		}
	}
	
	public void executeParticles(float lifetime)
	{
		m_system.startLifetime = lifetime;
		m_system.Emit( 1 );
	}
	
	void Update()
	{
		if( !m_system.isPlaying ) gameObject.SetActive(false);
	}
}
