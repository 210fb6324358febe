// Stand-in for UnityEngine's physics (not Unity, not PhysX): rigidbodies moving by their velocity each fixed
// step, colliders as world axis-aligned boxes and spheres, trigger and collision messages, wheels and queries.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct Bounds {
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 _center, Vector3 _size) {
			m_Center = _center;
			m_Extents = _size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }

		public void Encapsulate(Bounds _other) {
			Vector3 lo = Vector3.Min(min, _other.min), hi = Vector3.Max(max, _other.max);
			m_Center = (lo + hi) * 0.5f;
			m_Extents = (hi - lo) * 0.5f;
		}

		internal Vector3 closestPoint(Vector3 _point) {
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(_point.x, lo.x, hi.x), Mathf.Clamp(_point.y, lo.y, hi.y), Mathf.Clamp(_point.z, lo.z, hi.z));
		}
	}

	public class Rigidbody : Component {
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private float m_Drag;
		[SerializeField] private float m_AngularDrag = 0.05f;
		[SerializeField] private bool m_UseGravity = true;
		[SerializeField] private bool m_IsKinematic;
		[NonSerialized] private Vector3 m_velocity;
		[NonSerialized] internal Vector3 pendingAcceleration;
		[NonSerialized] internal Vector3 pendingVelocityChange;
		[NonSerialized] internal bool sleeping;

		public Rigidbody() { PhysicsWorld.start(); }

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; sleeping = false; } }
		/// <summary>
		/// Here the step only damps it by angularDrag; unlike Unity, it never turns the body's
		/// transform.
		/// </summary>
		public Vector3 angularVelocity { get; set; }
		public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1E-07f); } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		/// <summary>
		/// Fixed here unless set; Unity computes the inertia tensor and its rotation from the
		/// attached colliders and the mass.
		/// </summary>
		public Vector3 inertiaTensor { get; set; } = Vector3.one;
		public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;
		/// <summary>
		/// Only stored in this stub; Unity's solver uses it as the iteration count for the body's
		/// contacts.
		/// </summary>
		public int solverIterationCount { get; set; } = 6;

		/// Collected here and applied at the next physics step, as Unity does.
		public void AddForce(Vector3 _force, ForceMode _mode = ForceMode.Force) {
			switch (_mode) {
				case ForceMode.Force: pendingAcceleration += _force / m_Mass; break;
				case ForceMode.Acceleration: pendingAcceleration += _force; break;
				case ForceMode.Impulse: pendingVelocityChange += _force / m_Mass; break;
				default: pendingVelocityChange += _force; break;
			}
			sleeping = false;
		}

		public void Sleep() {
			sleeping = true;
			m_velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
			clearForces();
		}

		public void WakeUp() { sleeping = false; }

		public Vector3 ClosestPointOnBounds(Vector3 _position) {
			bool any = false;
			Bounds all = new Bounds(transform.position, Vector3.zero);
			foreach (Collider c in GetComponentsInChildren<Collider>()) {
				if (c.enabled && !(c is WheelCollider) && c.attachedRigidbody == this) {
					if (any) {
						all.Encapsulate(c.bounds);
					} else {
						all = c.bounds;
					}
					any = true;
				}
			}
			return all.closestPoint(_position);
		}

		internal void clearForces() {
			pendingAcceleration = Vector3.zero;
			pendingVelocityChange = Vector3.zero;
		}

		internal bool isDynamic { get { return !m_IsKinematic; } }
	}

	public class Collider : Component {
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private bool m_IsTrigger;
		[NonSerialized] internal Rigidbody stepBody;
		[NonSerialized] internal Bounds stepBounds;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) {
						return r;
					}
				}
				return null;
			}
		}

		public Bounds bounds { get { return worldBounds(); } }

		internal virtual Bounds worldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal virtual bool isSphere { get { return false; } }

		internal bool alive { get { return !m_destroyed && m_Enabled && m_gameObject != null && m_gameObject.isLive; } }

		/// The world axis-aligned box around a local box of this object (rotation widens it).
		internal Bounds worldBox(Vector3 _center, Vector3 _size) {
			Transform t = transform;
			Vector3 e = Vector3.Scale(_size, abs(t.lossyScale)) * 0.5f;
			Quaternion r = t.rotation;
			if (r != Quaternion.identity) {
				e = abs(r * new Vector3(e.x, 0f, 0f)) + abs(r * new Vector3(0f, e.y, 0f)) + abs(r * new Vector3(0f, 0f, e.z));
			}
			return new Bounds(_center == Vector3.zero ? t.position : t.TransformPoint(_center), e * 2f);
		}

		internal float scaledRadius(float _radius) {
			Vector3 s = abs(transform.lossyScale);
			return _radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
		}

		internal static Vector3 abs(Vector3 _v) { return new Vector3(Mathf.Abs(_v.x), Mathf.Abs(_v.y), Mathf.Abs(_v.z)); }
	}

	/// <summary>
	/// Unlike Unity's BoxCollider, this stub has no center property; m_Center is reached only as a
	/// serialized field.
	/// </summary>
	public class BoxCollider : Collider {
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		[SerializeField] private Vector3 m_Size = Vector3.one;

		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override Bounds worldBounds() { return worldBox(m_Center, m_Size); }
	}

	public class SphereCollider : Collider {
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		[SerializeField] private float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override Bounds worldBounds() { return new Bounds(transform.TransformPoint(m_Center), Vector3.one * (2f * scaledRadius(m_Radius))); }
		internal override bool isSphere { get { return true; } }
	}

	public struct WheelHit {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider collider { get; set; }
		public float force { get; set; }
	}

	/// Grounded when a solid box lies under it within its suspension; it holds its body up on that box
	/// and its motor torque pushes the body along the wheel's forward.
	public class WheelCollider : Collider {
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		[SerializeField] private float m_Radius = 0.5f;
		[SerializeField] private float m_SuspensionDistance = 0.3f;
		[NonSerialized] private bool m_grounded;
		[NonSerialized] private WheelHit m_hit;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float suspensionDistance { get { return m_SuspensionDistance; } set { m_SuspensionDistance = value; } }
		public float motorTorque { get; set; }
		public bool isGrounded { get { return m_grounded; } }

		/// <summary>
		/// Derived here from the body's speed along the wheel's forward, not from a spinning wheel
		/// as in Unity, so it never shows slip: 10 m/s on a wheel of radius 0.5 gives 10 / 3.1416 *
		/// 60, about 191 rpm.
		/// </summary>
		public float rpm {
			get {
				Rigidbody body = attachedRigidbody;
				float speed = body == null ? 0f : Vector3.Dot(body.velocity, transform.forward);
				return speed / (2f * Mathf.PI * worldRadius) * 60f;
			}
		}

		public bool GetGroundHit(out WheelHit _hit) {
			_hit = m_hit;
			return m_grounded;
		}

		internal float worldRadius { get { return scaledRadius(m_Radius); } }
		internal Vector3 worldCenter { get { return transform.TransformPoint(m_Center); } }

		internal override Bounds worldBounds() { return new Bounds(worldCenter, Vector3.one * (2f * worldRadius)); }

		/// Looks straight down from the wheel's centre for the highest solid box top within reach; returns
		/// how far that top is above the wheel's bottom point (positive: the wheel sinks into it).
		internal float findGround(List<Collider> _solids) {
			Vector3 c = worldCenter;
			float r = worldRadius;
			float lowest = c.y - r - m_SuspensionDistance - 0.05f;
			m_grounded = false;
			m_hit = new WheelHit();
			foreach (Collider other in _solids) {
				// Only non-trigger boxes on other bodies count as ground here, tested straight
				// down along world up at the centre's x and z; Unity casts along the wheel's
				// suspension against any collider shape.
				if (!(other is BoxCollider) || other.isTrigger || PhysicsWorld.sameBody(stepBody, other.stepBody)) {
					continue;
				}
				Vector3 lo = other.stepBounds.min, hi = other.stepBounds.max;
				if (c.x < lo.x || c.x > hi.x || c.z < lo.z || c.z > hi.z || hi.y > c.y || hi.y < lowest) {
					continue;
				}
				if (!m_grounded || hi.y > m_hit.point.y) {
					m_grounded = true;
					// Each grounded wheel reports the whole body's weight, mass times minus
					// gravity.y, so 1000 kg with default gravity gives 9810; Unity reports the
					// force of that wheel's own suspension.
					float weight = stepBody == null ? 0f : stepBody.mass * -Physics.gravity.y;
					m_hit = new WheelHit { point = new Vector3(c.x, hi.y, c.z), normal = Vector3.up, collider = other, force = weight };
				}
			}
			return m_grounded ? m_hit.point.y - (c.y - r) : 0f;
		}
	}

	public struct ContactPoint {
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	/// What OnCollisionEnter receives: the other side of the contact.
	public class Collision {
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
	}

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	/// Queries answer against every enabled collider (triggers too, as in Unity 4; wheels not) of a live
	/// object whose layer is in the mask.
	public static class Physics {
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 _origin, Vector3 _direction, float _distance, int _layerMask) {
			RaycastHit hit;
			return Raycast(_origin, _direction, out hit, _distance, _layerMask);
		}

		public static bool Raycast(Vector3 _origin, Vector3 _direction, out RaycastHit _hitInfo, float _distance, int _layerMask) {
			_hitInfo = new RaycastHit();
			Vector3 direction = _direction.normalized;
			if (direction == Vector3.zero) {
				return false;
			}
			bool found = false;
			foreach (Collider c in candidates(_layerMask)) {
				float t;
				Vector3 normal;
				// Rotated boxes are tested as their world axis-aligned bounds here, so a ray can
				// hit the empty corners around a rotated box, where Unity tests the oriented box
				// and would miss.
				if (PhysicsWorld.raycast(c.worldBounds(), c.isSphere, _origin, direction, out t, out normal) && t <= _distance && (!found || t < _hitInfo.distance)) {
					found = true;
					_hitInfo = new RaycastHit { point = _origin + direction * t, normal = normal, distance = t, collider = c };
				}
			}
			return found;
		}

		public static bool Linecast(Vector3 _start, Vector3 _end, int _layerMask) {
			Vector3 d = _end - _start;
			return Raycast(_start, d, d.magnitude, _layerMask);
		}

		public static bool CheckCapsule(Vector3 _start, Vector3 _end, float _radius, int _layerMask) {
			foreach (Collider c in candidates(_layerMask)) {
				if (PhysicsWorld.segmentDistance(c.worldBounds(), c.isSphere, _start, _end) <= _radius) {
					return true;
				}
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 _position, float _radius, int _layerMask) {
			List<Collider> found = new List<Collider>();
			foreach (Collider c in candidates(_layerMask)) {
				if (PhysicsWorld.distance(c.worldBounds(), c.isSphere, _position) <= _radius) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		private static IEnumerable<Collider> candidates(int _layerMask) {
			List<Collider> all = new List<Collider>();
			PhysicsWorld.collect(all, null);
			foreach (Collider c in all) {
				if (!(c is WheelCollider) && (_layerMask & (1 << c.gameObject.layer)) != 0) {
					yield return c;
				}
			}
		}
	}

	/// The fixed step: moves bodies, holds wheels on the ground, resolves overlaps and sends the messages.
	internal static class PhysicsWorld {
		private struct Pair {
			public Collider a;
			public Collider b;
		}

		private const float restTolerance = 0.01f;
		private const float stepHeight = 0.05f;
		private static Dictionary<long, Pair> triggerPairs = new Dictionary<long, Pair>();
		private static Dictionary<long, Pair> touchingPairs = new Dictionary<long, Pair>();

		static PhysicsWorld() { PlayerLoop.physicsStep += step; }

		/// Touched by Rigidbody's constructor so that the step is subscribed before any body exists.
		internal static void start() { }

		internal static void collect(List<Collider> _colliders, List<Rigidbody> _bodies) {
			foreach (GameObject g in Scene.objects) {
				if (!g.isLive) {
					continue;
				}
				foreach (Component c in g.components) {
					if (c.m_destroyed) {
						continue;
					}
					Collider collider = c as Collider;
					if (collider != null && collider.enabled) {
						_colliders.Add(collider);
					} else if (_bodies != null && c is Rigidbody) {
						_bodies.Add((Rigidbody)c);
					}
				}
			}
		}

		internal static bool sameBody(Rigidbody _a, Rigidbody _b) {
			if (_a == null || _b == null) {
				return false;
			}
			return _a.transform.IsChildOf(_b.transform) || _b.transform.IsChildOf(_a.transform);
		}

		private static bool awake(Rigidbody _r) { return _r != null && _r.isDynamic && !_r.sleeping; }

		private static void step(float _dt) {
			List<Collider> colliders = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			collect(colliders, bodies);
			List<Collider> solids = new List<Collider>();
			List<WheelCollider> wheels = new List<WheelCollider>();
			bool anyBody = false;
			foreach (Collider c in colliders) {
				c.stepBody = c.attachedRigidbody;
				anyBody |= c.stepBody != null;
				if (c is WheelCollider) {
					wheels.Add((WheelCollider)c);
				} else {
					solids.Add(c);
				}
			}

			foreach (WheelCollider w in wheels) {
				if (w.isGrounded && w.motorTorque != 0f && awake(w.stepBody)) {
					// There are no friction curves or slip here, unlike Unity: the torque becomes
					// a forward acceleration of torque / (radius * mass), so 100 with radius 0.5
					// and mass 1000 adds 0.2 m/s² per grounded wheel.
					w.stepBody.pendingAcceleration += w.transform.forward * (w.motorTorque / (w.worldRadius * w.stepBody.mass));
				}
			}
			foreach (Rigidbody body in bodies) {
				if (!awake(body)) {
					body.clearForces();
					continue;
				}
				Vector3 v = body.velocity + body.pendingVelocityChange + body.pendingAcceleration * _dt;
				if (body.useGravity) {
					v += Physics.gravity * _dt;
				}
				v *= Mathf.Clamp01(1f - body.drag * _dt);
				body.velocity = v;
				body.angularVelocity *= Mathf.Clamp01(1f - body.angularDrag * _dt);
				body.clearForces();
				body.transform.position += v * _dt;
			}
			if (!anyBody) {
				return;
			}

			foreach (Collider c in solids) {
				c.stepBounds = c.worldBounds();
			}
			foreach (WheelCollider w in wheels) {
				float sink = w.findGround(solids);
				if (sink > 0f && awake(w.stepBody)) {
					// Unlike Unity's spring and damper, the wheel lifts the body out of the ground
					// by the whole sink in one step and cancels only its downward speed.
					w.stepBody.transform.position += Vector3.up * sink;
					Vector3 v = w.stepBody.velocity;
					if (v.y < 0f) {
						w.stepBody.velocity = new Vector3(v.x, 0f, v.z);
					}
				}
			}
			resolveContacts(solids);
		}

		/// Every collider of a body against every other collider: triggers, then pushes and touches.
		private static void resolveContacts(List<Collider> _solids) {
			Dictionary<long, Pair> triggers = new Dictionary<long, Pair>();
			Dictionary<long, Pair> touching = new Dictionary<long, Pair>();
			for (int i = 0; i < _solids.Count; i++) {
				Collider a = _solids[i];
				if (a.stepBody == null || !a.alive) {
					continue;
				}
				Bounds boundsA = a.worldBounds();
				for (int j = 0; j < _solids.Count; j++) {
					Collider b = _solids[j];
					if (j == i || (b.stepBody != null && (j < i || sameBody(a.stepBody, b.stepBody)))) {
						continue;
					}
					Bounds boundsB = b.stepBody != null ? b.worldBounds() : b.stepBounds;
					if (!near(boundsA, boundsB)) {
						continue;
					}
					Vector3 normal, point;
					float depth = contact(boundsA, a.isSphere, boundsB, b.isSphere, out normal, out point);
					if (depth <= -restTolerance || !a.alive || !b.alive) {
						continue;
					}
					Pair pair = new Pair { a = a, b = b };
					long key = pairKey(a, b);
					if (a.isTrigger || b.isTrigger) {
						if (depth > 0f) {
							triggers[key] = pair;
							if (!triggerPairs.ContainsKey(key)) {
								sendBoth("OnTriggerEnter", a, b, b, a);
							}
						}
						continue;
					}
					Rigidbody ra = a.stepBody, rb = b.stepBody;
					bool dynamicA = ra.isDynamic, dynamicB = rb != null && rb.isDynamic;
					bool wasTouching = touchingPairs.ContainsKey(key);
					if (!dynamicA && !dynamicB || depth <= 0f && !wasTouching) {
						continue;
					}
					if (!awake(ra) && !awake(rb) && !ra.isKinematic && (rb == null || !rb.isKinematic)) {
						if (wasTouching) {
							touching[key] = pair;
						}
						continue;
					}
					Vector3 relative = ra.velocity - (rb == null ? Vector3.zero : rb.velocity);
					if (depth > 0f) {
						float shareA = dynamicA ? (dynamicB ? 0.5f : 1f) : 0f;
						if (dynamicA) {
							push(ra, normal, depth * shareA);
							boundsA = a.worldBounds();
						}
						if (dynamicB) {
							push(rb, -normal, depth * (1f - shareA));
						}
					}
					touching[key] = pair;
					if (!wasTouching) {
						// Collisions send only Enter here, and triggers only Enter and Exit; Unity
						// also sends OnCollisionStay, OnCollisionExit and OnTriggerStay.
						sendBoth("OnCollisionEnter", a, b, collision(a, b, point, normal, relative), collision(b, a, point, -normal, -relative));
					}
				}
			}
			foreach (KeyValuePair<long, Pair> old in triggerPairs) {
				if (!triggers.ContainsKey(old.Key) && old.Value.a.alive && old.Value.b.alive) {
					sendBoth("OnTriggerExit", old.Value.a, old.Value.b, old.Value.b, old.Value.a);
				}
			}
			triggerPairs = triggers;
			touchingPairs = touching;
		}

		private static Collision collision(Collider _this, Collider _other, Vector3 _point, Vector3 _normal, Vector3 _relative) {
			ContactPoint contact = new ContactPoint { point = _point, normal = _normal, thisCollider = _this, otherCollider = _other };
			return new Collision { collider = _other, rigidbody = _other.stepBody, contacts = new ContactPoint[] { contact }, relativeVelocity = _relative };
		}

		private static bool near(Bounds _a, Bounds _b) {
			Vector3 gap = Vector3.Max(_a.min - _b.max, _b.min - _a.max);
			return gap.x < restTolerance && gap.y < restTolerance && gap.z < restTolerance;
		}

		/// <summary>
		/// Here a contact only shifts the body out and removes its speed into the normal; Unity's
		/// solver also applies bounciness, friction and spin from physic materials.
		/// </summary>
		private static void push(Rigidbody _body, Vector3 _normal, float _distance) {
			_body.WakeUp();
			_body.transform.position += _normal * _distance;
			float into = Vector3.Dot(_body.velocity, _normal);
			if (into < 0f) {
				_body.velocity -= _normal * into;
			}
		}

		private static long pairKey(Collider _a, Collider _b) {
			int x = _a.GetInstanceID(), y = _b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		private static void sendBoth(string _message, Collider _a, Collider _b, object _toA, object _toB) {
			send(_message, _a, _toA);
			send(_message, _b, _toB);
		}

		/// To the collider's object, and to its rigidbody's object when the collider sits on a child.
		private static void send(string _message, Collider _c, object _value) {
			GameObject own = _c.gameObject;
			Rigidbody body = _c.stepBody;
			own.SendMessage(_message, _value, SendMessageOptions.DontRequireReceiver);
			if (body != null && !body.m_destroyed && body.gameObject != own) {
				body.gameObject.SendMessage(_message, _value, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// How deep shape a sinks into shape b (negative: the gap), the direction that takes a out of b,
		/// and a point on b's surface.
		private static float contact(Bounds _a, bool _aSphere, Bounds _b, bool _bSphere, out Vector3 _normal, out Vector3 _point) {
			if (_aSphere && _bSphere) {
				Vector3 d = _a.center - _b.center;
				float length = d.magnitude;
				_normal = length > 1E-06f ? d / length : Vector3.up;
				_point = _b.center + _normal * _b.extents.x;
				return _a.extents.x + _b.extents.x - length;
			}
			if (_aSphere) {
				return sphereBox(_a.center, _a.extents.x, _b, out _normal, out _point);
			}
			if (_bSphere) {
				float depth = sphereBox(_b.center, _b.extents.x, _a, out _normal, out _point);
				_normal = -_normal;
				_point = _b.center + _normal * _b.extents.x;
				return depth;
			}
			return boxBox(_a, _b, out _normal, out _point);
		}

		private static float sphereBox(Vector3 _center, float _radius, Bounds _box, out Vector3 _normal, out Vector3 _point) {
			_point = _box.closestPoint(_center);
			Vector3 d = _center - _point;
			float length = d.magnitude;
			if (length > 1E-06f) {
				_normal = d / length;
				return _radius - length;
			}
			// The centre is inside the box: out through the nearest face.
			float inside = boxBox(new Bounds(_center, Vector3.zero), _box, out _normal, out _point);
			return inside + _radius;
		}

		private static float boxBox(Bounds _a, Bounds _b, out Vector3 _normal, out Vector3 _point) {
			Vector3 lo = Vector3.Max(_a.min, _b.min), hi = Vector3.Min(_a.max, _b.max);
			Vector3 overlap = hi - lo;
			if (_a.size == Vector3.zero) {
				// A point inside _b: its distance to the nearest face on each axis.
				Vector3 up = _b.max - _a.center, down = _a.center - _b.min;
				overlap = Vector3.Min(up, down);
			}
			int axis = overlap.x < overlap.y ? (overlap.x < overlap.z ? 0 : 2) : (overlap.y < overlap.z ? 1 : 2);
			// A shallow vertical overlap lifts a onto b, so bodies slide across the seams of floor boxes.
			if (overlap.x > 0f && overlap.z > 0f && overlap.y > 0f && overlap.y < stepHeight && _a.center.y > _b.center.y) {
				axis = 1;
			}
			float sign = get(_a.center, axis) >= get(_b.center, axis) ? 1f : -1f;
			_normal = with(Vector3.zero, axis, sign);
			_point = with((lo + hi) * 0.5f, axis, get(sign > 0f ? _b.max : _b.min, axis));
			return get(overlap, axis);
		}

		private static float get(Vector3 _v, int _axis) { return _axis == 0 ? _v.x : _axis == 1 ? _v.y : _v.z; }

		private static Vector3 with(Vector3 _v, int _axis, float _value) {
			if (_axis == 0) {
				_v.x = _value;
			} else if (_axis == 1) {
				_v.y = _value;
			} else {
				_v.z = _value;
			}
			return _v;
		}

		/// A ray starting inside a shape does not hit it, as in Unity.
		internal static bool raycast(Bounds _b, bool _sphere, Vector3 _origin, Vector3 _direction, out float _t, out Vector3 _normal) {
			_t = 0f;
			_normal = Vector3.zero;
			if (_sphere) {
				float r = _b.extents.x;
				Vector3 oc = _origin - _b.center;
				float half = Vector3.Dot(oc, _direction), c = oc.sqrMagnitude - r * r;
				float disc = half * half - c;
				if (c < 0f || disc < 0f || half > 0f) {
					return false;
				}
				_t = -half - Mathf.Sqrt(disc);
				_normal = (_origin + _direction * _t - _b.center) / r;
				return true;
			}
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int enterAxis = 0;
			for (int axis = 0; axis < 3; axis++) {
				float o = get(_origin, axis), d = get(_direction, axis), lo = get(_b.min, axis), hi = get(_b.max, axis);
				if (Mathf.Abs(d) < 1E-09f) {
					if (o < lo || o > hi) {
						return false;
					}
					continue;
				}
				float t0 = (lo - o) / d, t1 = (hi - o) / d;
				if (t0 > t1) {
					float swap = t0;
					t0 = t1;
					t1 = swap;
				}
				if (t0 > enter) {
					enter = t0;
					enterAxis = axis;
				}
				exit = Mathf.Min(exit, t1);
			}
			if (enter < 0f || enter > exit) {
				return false;
			}
			_t = enter;
			_normal = with(Vector3.zero, enterAxis, get(_direction, enterAxis) > 0f ? -1f : 1f);
			return true;
		}

		internal static float distance(Bounds _b, bool _sphere, Vector3 _point) {
			if (_sphere) {
				return Mathf.Max(0f, (_point - _b.center).magnitude - _b.extents.x);
			}
			return (_point - _b.closestPoint(_point)).magnitude;
		}

		/// The distance from a segment to a shape; the distance is convex along the segment, so a
		/// ternary search finds its least value.
		internal static float segmentDistance(Bounds _b, bool _sphere, Vector3 _start, Vector3 _end) {
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 40; i++) {
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (distance(_b, _sphere, Vector3.Lerp(_start, _end, m1)) <= distance(_b, _sphere, Vector3.Lerp(_start, _end, m2))) {
					hi = m2;
				} else {
					lo = m1;
				}
			}
			return distance(_b, _sphere, Vector3.Lerp(_start, _end, (lo + hi) * 0.5f));
		}
	}
}
