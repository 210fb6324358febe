// Stand-in for UnityEngine.Object (not Unity): identity with Unity's "destroyed equals null",
// Instantiate as a deep copy of serialized fields, Destroy at the end of the frame, scene lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum HideFlags { HideInHierarchy = 1, HideAndDontSave = 13 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		/// <summary>
		/// Only the one-type form here; Unity's RequireComponent also takes two or three types,
		/// kept in m_Type1 and m_Type2.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type _type) { m_Type0 = _type; }
	}
	/// <summary>
	/// The menu name is dropped here; Unity keeps it in the attribute's componentMenu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string _menuName) { } }
	/// <summary>
	/// The item name is dropped here; Unity keeps it in the attribute's menuItem.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string _itemName) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute { }
	/// <summary>
	/// The height is dropped here; Unity keeps it in the attribute's height field.
	/// </summary>
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float _height) { } }

	public class Object {
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] internal bool m_destroyPending;
		[NonSerialized] private string m_name;
		private static int nextInstanceId = 1;
		[NonSerialized] private int m_instanceId = nextInstanceId++;

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_instanceId; }

		internal static bool isNull(Object _o) {
			return ReferenceEquals(_o, null) || _o.m_destroyed;
		}

		public static bool operator ==(Object _a, Object _b) {
			bool aNull = isNull(_a);
			bool bNull = isNull(_b);
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(_a, _b);
		}

		public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
		public static implicit operator bool(Object _o) { return !isNull(_o); }
		public override bool Equals(object _other) { return _other is Object && this == (Object)_other || ReferenceEquals(this, _other); }
		public override int GetHashCode() { return m_instanceId; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object _original) {
			return instantiateInternal(_original, null);
		}

		public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation) {
			return instantiateInternal(_original, (Transform _t) => { _t.position = _position; _t.rotation = _rotation; });
		}

		private static Object instantiateInternal(Object _original, Action<Transform> _place) {
			if (isNull(_original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceObject = _original as GameObject;
			if (sourceObject == null && _original is Component) {
				sourceObject = ((Component)_original).gameObject;
			}
			if (sourceObject == null) {
				Object copy = (Object)Cloner.cloneAsset(_original);
				copy.name = _original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Cloner.cloneTree(sourceObject, map);
			clone.name = sourceObject.name + "(Clone)";
			clone.transform.copyLocal(sourceObject.transform);
			if (_place != null) {
				_place(clone.transform);
			} else if (sourceObject.transform.parent != null) {
				clone.transform.localPosition = sourceObject.transform.position;
				clone.transform.localRotation = sourceObject.transform.rotation;
			}
			Scene.addToScene(clone);
			if (_original is Component) {
				return map[_original];
			}
			return clone;
		}

		public static void Destroy(Object _o) {
			if (isNull(_o)) {
				return;
			}
			Scene.scheduleDestroy(_o);
		}

		public static void DestroyImmediate(Object _o) {
			if (isNull(_o)) {
				return;
			}
			Scene.destroyNow(_o);
		}

		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object _o) { }

		public static Object FindObjectOfType(Type _type) {
			foreach (Object o in Scene.findAll(_type)) {
				return o;
			}
			return null;
		}

		public static Object[] FindObjectsOfType(Type _type) {
			List<Object> found = Scene.findAll(_type);
			Array result = Array.CreateInstance(_type, found.Count);
			for (int i = 0; i < found.Count; i++) {
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return (T[])FindObjectsOfType(typeof(T));
		}
	}

	/// Copies serialized state the way Unity's Instantiate does: public and [SerializeField] fields,
	/// arrays, lists and [Serializable] classes deeply, references inside the copied tree redirected.
	internal static class Cloner {
		private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> serializedFields(Type _type) {
			List<FieldInfo> fields;
			if (fieldCache.TryGetValue(_type, out fields)) {
				return fields;
			}
			fields = new List<FieldInfo>();
			for (Type t = _type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) {
						continue;
					}
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) {
						fields.Add(f);
					}
				}
			}
			fieldCache[_type] = fields;
			return fields;
		}

		internal static object createInstance(Type _type) {
			try {
				return Activator.CreateInstance(_type, true);
			} catch (MissingMethodException) {
				return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(_type);
			}
		}

		internal static object cloneAsset(Object _original) {
			ConstructorInfo copyConstructor = _original.GetType().GetConstructor(new Type[] { _original.GetType() });
			if (copyConstructor != null) {
				return copyConstructor.Invoke(new object[] { _original });
			}
			Object copy = (Object)createInstance(_original.GetType());
			copyFields(_original, copy, new Dictionary<Object, Object>());
			return copy;
		}

		internal static GameObject cloneTree(GameObject _source, Dictionary<Object, Object> _map) {
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = createShell(_source, null, _map, pairs);
			foreach (KeyValuePair<Component, Component> pair in pairs) {
				copyFields(pair.Key, pair.Value, _map);
			}
			return clone;
		}

		private static GameObject createShell(GameObject _source, Transform _parent, Dictionary<Object, Object> _map, List<KeyValuePair<Component, Component>> _pairs) {
			GameObject clone = new GameObject(_source.name, true);
			clone.m_active = _source.m_active;
			clone.layer = _source.layer;
			clone.tag = _source.tag;
			_map[_source] = clone;
			_map[_source.transform] = clone.transform;
			_pairs.Add(new KeyValuePair<Component, Component>(_source.transform, clone.transform));
			if (_parent != null) {
				clone.transform.attachTo(_parent);
			}
			foreach (Component c in _source.components) {
				if (c is Transform || c.m_destroyed) {
					continue;
				}
				Component copy = (Component)createInstance(c.GetType());
				clone.attachComponent(copy);
				_map[c] = copy;
				_pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in _source.transform.childList) {
				createShell(child.gameObject, clone.transform, _map, _pairs);
			}
			return clone;
		}

		internal static void copyFields(object _from, object _to, Dictionary<Object, Object> _map) {
			foreach (FieldInfo f in serializedFields(_from.GetType())) {
				f.SetValue(_to, cloneValue(f.GetValue(_from), _map));
			}
		}

		private static object cloneValue(object _value, Dictionary<Object, Object> _map) {
			if (_value == null) {
				return null;
			}
			Object unityObject = _value as Object;
			if (unityObject != null) {
				Object mapped;
				return _map.TryGetValue(unityObject, out mapped) ? mapped : _value;
			}
			Type type = _value.GetType();
			if (type.IsPrimitive || type.IsEnum || _value is string || type.IsValueType) {
				return _value;
			}
			if (type.IsArray) {
				Array source = (Array)_value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) {
					copy.SetValue(cloneValue(source.GetValue(i), _map), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList source = (IList)_value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in source) {
					copy.Add(cloneValue(item, _map));
				}
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false)) {
				object copy = createInstance(type);
				copyFields(_value, copy, _map);
				return copy;
			}
			return _value;
		}
	}
}
