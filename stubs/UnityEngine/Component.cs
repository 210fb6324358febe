// Stand-in for UnityEngine.Component, Transform, Behaviour and MonoBehaviour (not Unity): the
// component model, the transform hierarchy and the per-behaviour message, Invoke and coroutine API.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World = 0, Self = 1 }

	public class Component : Object {
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool _includeInactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(_includeInactive); }
		public T GetComponentInParent<T>() where T : Component { return m_gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string _methodName, object _value) { m_gameObject.SendMessage(_methodName, _value); }

		/// Called when a component that is not a MonoBehaviour joins the live scene.
		internal virtual void onLiveInternal() { }
	}

	public class Transform : Component, IEnumerable {
		[SerializeField] private Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] private Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] private Transform m_parent;
		[NonSerialized] internal readonly List<Transform> childList = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale {
			// Multiplies the local scales up the parent chain and leaves rotation out, unlike
			// Unity, which takes lossyScale from the world matrix: with parent scale (2,1,1) and a
			// child turned 90° about z, this gives (2,1,1) and Unity about (1,2,1).
			get { return m_parent == null ? m_LocalScale : Vector3.Scale(m_parent.lossyScale, m_LocalScale); }
		}

		public Quaternion rotation {
			get { return m_parent == null ? m_LocalRotation : m_parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 position {
			get { return m_parent == null ? m_LocalPosition : m_parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 _local) {
			// Builds on lossyScale above, so it departs from Unity's world matrix in the same case
			// of a rotated child under a non-uniformly scaled parent.
			return position + rotation * Vector3.Scale(lossyScale, _local);
		}

		public Vector3 InverseTransformPoint(Vector3 _world) {
			Vector3 scale = lossyScale;
			Vector3 p = Quaternion.Inverse(rotation) * (_world - position);
			return new Vector3(divide(p.x, scale.x), divide(p.y, scale.y), divide(p.z, scale.z));
		}

		private static float divide(float _a, float _b) { return _b == 0f ? 0f : _a / _b; }

		public Transform parent {
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform _parent, bool _worldPositionStays = true) {
			if (_parent == m_parent) {
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			List<GameObject> tree = new List<GameObject>();
			collectTree(tree);
			List<bool> wasLive = tree.ConvertAll((GameObject _g) => _g.isLive);
			attachTo(_parent);
			if (_worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = m_parent == null ? Vector3.one : m_parent.lossyScale;
				m_LocalScale = new Vector3(divide(worldScale.x, parentScale.x), divide(worldScale.y, parentScale.y), divide(worldScale.z, parentScale.z));
			}
			for (int i = 0; i < tree.Count; i++) {
				if (tree[i].isLive != wasLive[i]) {
					if (wasLive[i]) {
						tree[i].deactivateSelf();
					} else {
						tree[i].activateSelf();
					}
				}
			}
		}

		internal void attachTo(Transform _parent) {
			if (m_parent != null) {
				m_parent.childList.Remove(this);
			}
			m_parent = _parent;
			if (_parent != null) {
				_parent.childList.Add(this);
			}
		}

		internal void copyLocal(Transform _other) {
			m_LocalPosition = _other.m_LocalPosition;
			m_LocalRotation = _other.m_LocalRotation;
			m_LocalScale = _other.m_LocalScale;
		}

		internal void collectTree(List<GameObject> _tree) {
			_tree.Add(gameObject);
			foreach (Transform child in childList.ToArray()) {
				child.collectTree(_tree);
			}
		}

		internal string path() {
			return m_parent == null ? name : m_parent.path() + "/" + name;
		}

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return childList.Count; } }
		public Transform GetChild(int _index) { return childList[_index]; }

		public Transform Find(string _name) {
			Transform current = this;
			foreach (string part in _name.Split('/')) {
				Transform next = null;
				foreach (Transform child in current.childList) {
					if (child.name == part) {
						next = child;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string _name) { return Find(_name); }

		public bool IsChildOf(Transform _parent) {
			for (Transform t = this; t != null; t = t.m_parent) {
				if (t == _parent) {
					return true;
				}
			}
			return false;
		}

		public void Rotate(Vector3 _eulerAngles, Space _relativeTo = Space.Self) {
			Quaternion r = Quaternion.Euler(_eulerAngles);
			if (_relativeTo == Space.Self) {
				m_LocalRotation = m_LocalRotation * r;
			} else {
				rotation = r * rotation;
			}
		}

		public void RotateAround(Vector3 _point, Vector3 _axis, float _angle) {
			Quaternion r = Quaternion.AngleAxis(_angle, _axis);
			position = _point + r * (position - _point);
			rotation = r * rotation;
		}

		public IEnumerator GetEnumerator() { return childList.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component {
		[SerializeField] private bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) {
					return;
				}
				m_Enabled = value;
				if (m_gameObject == null || !m_gameObject.isLive) {
					return;
				}
				if (value) {
					onEnableInternal();
				} else {
					onDisableInternal();
				}
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }

		internal virtual void onEnableInternal() { }
		internal virtual void onDisableInternal() { }
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal void awakeAndEnable() {
			if (!awoken) {
				awoken = true;
				PlayerLoop.register(this);
				Messages.call(this, "Awake");
			}
			if (enabled && m_gameObject.isLive && !m_destroyed) {
				onEnableInternal();
			}
		}

		internal override void onEnableInternal() {
			Messages.call(this, "OnEnable");
		}

		internal override void onDisableInternal() {
			Messages.call(this, "OnDisable");
			if (!m_gameObject.isLive) {
				StopAllCoroutines();
			}
		}

		public void Invoke(string _methodName, float _time) {
			PlayerLoop.addInvoke(this, _methodName, _time, -1f);
		}

		public void InvokeRepeating(string _methodName, float _time, float _repeatRate) {
			PlayerLoop.addInvoke(this, _methodName, _time, _repeatRate);
		}

		public void CancelInvoke() { PlayerLoop.cancelInvoke(this, null); }

		public void CancelInvoke(string _methodName) { PlayerLoop.cancelInvoke(this, _methodName); }

		public Coroutine StartCoroutine(IEnumerator _routine) {
			if (m_gameObject == null || !m_gameObject.isLive) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, _routine);
			coroutines.Add(c);
			c.step();
			return c;
		}

		public void StopCoroutine(Coroutine _routine) {
			if (_routine != null) {
				_routine.stop();
			}
		}

		public void StopCoroutine(IEnumerator _routine) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.startedWith(_routine)) {
					c.stop();
				}
			}
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				c.stop();
			}
		}
	}
}
