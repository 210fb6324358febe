// Stand-in for UnityEngine.GameObject (not Unity): a named node holding components, with
// activation driving Awake/OnEnable/OnDisable, component lookups and SendMessage/BroadcastMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object {
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool m_active = true;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] private Transform m_transform;

		public int layer { get; set; }
		/// <summary>
		/// Any string is kept as the tag, unlike Unity, which throws for a tag that is not defined.
		/// </summary>
		public string tag { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string _name) : this(_name, false) {
			Scene.addToScene(this);
		}

		internal GameObject(string _name, bool _asset) {
			name = _name;
			tag = "Untagged";
			isAsset = true;
			m_transform = new Transform();
			attachComponent(m_transform);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy {
			get { return m_active && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}
		internal bool isLive { get { return !isAsset && !m_destroyed && activeInHierarchy; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		internal void attachComponent(Component _c) {
			_c.m_gameObject = this;
			components.Add(_c);
		}

		public void SetActive(bool _value) {
			if (m_active == _value) {
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			m_transform.collectTree(tree);
			List<bool> wasLive = tree.ConvertAll((GameObject _g) => _g.isLive);
			m_active = _value;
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

		internal void activateSelf() {
			foreach (Component c in components.ToArray()) {
				if (!isLive) {
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_destroyed) {
					mb.awakeAndEnable();
				}
			}
		}

		internal void deactivateSelf() {
			foreach (Component c in components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b != null && b.enabled && !b.m_destroyed) {
					b.onDisableInternal();
				}
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type _type) {
			// Only the first type of each RequireComponent is added here, while Unity also adds
			// the second and third types that an attribute names.
			foreach (RequireComponent r in _type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) {
					AddComponent(r.m_Type0);
				}
			}
			Component c = (Component)Cloner.createInstance(_type);
			attachComponent(c);
			if (isLive) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					mb.awakeAndEnable();
				} else {
					c.onLiveInternal();
				}
			}
			return c;
		}

		public Component GetComponent(Type _type) {
			foreach (Component c in components) {
				if (!c.m_destroyed && _type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (Component c in components) {
				if (!c.m_destroyed && c is T) {
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component {
			return (T)GetComponentInChildren(typeof(T));
		}

		public Component GetComponentInChildren(Type _type) {
			if (!activeInHierarchy && !isAsset) {
				return null;
			}
			Component own = GetComponent(_type);
			if (own != null) {
				return own;
			}
			foreach (Transform child in m_transform.childList) {
				Component found = child.gameObject.GetComponentInChildren(_type);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool _includeInactive) where T : Component {
			List<T> found = new List<T>();
			collectInChildren(found, _includeInactive);
			return found.ToArray();
		}

		private void collectInChildren<T>(List<T> _found, bool _includeInactive) where T : Component {
			if (!_includeInactive && !m_active) {
				return;
			}
			_found.AddRange(GetComponents<T>());
			foreach (Transform child in m_transform.childList) {
				child.gameObject.collectInChildren(_found, _includeInactive);
			}
		}

		public T GetComponentInParent<T>() where T : Component {
			// Walks every ancestor whatever its active state, unlike Unity, whose default search
			// finds components only on active game objects.
			for (Transform t = m_transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		public static GameObject Find(string _name) {
			foreach (GameObject g in Scene.liveObjects()) {
				// A name with '/' matches any path that ends with it as plain text once a leading
				// '/' is dropped, so "b/c" also finds "a/xb/c", and "/b/c" is not held to the
				// scene root as it is in Unity.
				if (_name.Contains("/") ? g.transform.path().EndsWith(_name.TrimStart('/')) : g.name == _name) {
					return g;
				}
			}
			return null;
		}

		public void SendMessage(string _methodName) { SendMessage(_methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string _methodName, object _value) { SendMessage(_methodName, _value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string _methodName, object _value, SendMessageOptions _options) {
			if (!isLive) {
				return;
			}
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.m_destroyed) {
					received |= Messages.send(c, _methodName, _value);
				}
			}
			if (!received && _options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + _methodName + " has no receiver!");
			}
		}
	}
}
