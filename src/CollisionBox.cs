/*
 * Gathers collisions from one object and its bound child colliders into a single BoxCollided
 * event. Only hits from targetLayer count, and a shared cooldown limits how often the event fires.
 * CollisionBoxCollider forwards its own OnCollisionEnter to its bound box.
 * CollisionBoxEventListener subscribes to one box at a time, and subclasses can override its empty
 * handler.
 */
using UnityEngine;

public class CollisionBox : MonoBehaviour {
	
	public event System.Action<Collision> BoxCollided;
	
	[SerializeField]
	private System.Collections.Generic.List<CollisionBoxCollider> subColliders = null;
	
	/// <summary>
	/// Shared by all sub colliders, so a hit on any of them starts the cooldown for all. Because it
	/// starts at 0, hits before Time.time passes coolDown are ignored too.
	/// </summary>
	private float lastHit = 0;
	
	[SerializeField]
	public float coolDown;

	public bool findSubcollidersOnAwake = false;

	[SerializeField] private int targetLayer = 28;

	void Awake()
	{
		if (findSubcollidersOnAwake)
		{
			CollisionBoxCollider[] cols = this.gameObject.GetComponentsInChildren<CollisionBoxCollider>();
			if (subColliders == null)
			{
				subColliders = new System.Collections.Generic.List<CollisionBoxCollider>();
			}
			// Found children are appended to any serialized entries, so a collider can be listed
			// twice; binding it again does nothing.
			subColliders.AddRange(cols);
		}
		// Serialized sub colliders are bound whether or not children were searched.
		if (subColliders != null)
		{
			for (int i = 0; i < subColliders.Count; i++)
			{
				AddSubCollider(subColliders[i]);
			}
		}
	}

	public void AddSubCollider(CollisionBoxCollider _c)
	{
		// A collider already bound to another box keeps that box.
		if (_c.m_box == null)
		{
			_c.m_box = this;
		}
	}

	public bool isInTargetLayer(GameObject go) {
		return go.layer == targetLayer;
	}

	public void OnCollisionEnter(Collision _c)
	{
		// With coolDown 0.5 and a hit at 10.0, a hit at 10.4 is dropped and one at 10.6 fires.
		if (Time.time > this.lastHit + coolDown && isInTargetLayer(_c.collider.gameObject)) 
		{
			lastHit = Time.time;
			
			dispatchEvent(_c);
		}
	}

	public void ClearCooldDown() {
		// The next target-layer hit then passes as soon as Time.time exceeds coolDown.
		lastHit = 0;
	}

	private void dispatchEvent(Collision _c)
	{
		if (BoxCollided != null)
		{
			BoxCollided(_c);
		}
	}
}

public class CollisionBoxCollider : MonoBehaviour {
	
	public CollisionBox m_box;
	
	void OnCollisionEnter(Collision _c)
	{
		if (m_box != null)
		{
			m_box.OnCollisionEnter(_c);
		}
	}
}

public class CollisionBoxEventListener : MonoBehaviour {
	public CollisionBox m_box;
	// Use this for initialization
	void Start () {
		setBox(m_box);
	}
	
	/// <summary>
	/// A null argument is ignored and the current subscription is kept. Start passes the box
	/// already held; the handler is removed and added again, so the box ends up with exactly one
	/// subscription.
	/// </summary>
	public virtual void setBox(CollisionBox _box)
	{
		if (_box != null)
		{
			if (m_box != null) 
			{
				m_box.BoxCollided -= this.OnCollosionBoxCollided;
			}
			
			_box.BoxCollided += this.OnCollosionBoxCollided;
			m_box = _box;
		}
	}
	
	/// <summary>
	/// Unsubscribes so the box no longer calls into a destroyed listener.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (m_box != null)
		{
			m_box.BoxCollided -= this.OnCollosionBoxCollided;
		}
	}
	
	public virtual void OnCollosionBoxCollided(Collision _c)
	{
	}
}
