// Stand-in for Unity's player loop (not Unity): the scene's object list, frame stepping driven by
// the host (Start, FixedUpdate + physics, Update, Invoke, coroutines, LateUpdate, end-of-frame
// destruction), Time, message dispatch by name, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float _seconds) { seconds = _seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		private readonly MonoBehaviour owner;
		private readonly IEnumerator first;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private float resumeAt;
		private int resumeFrame;
		private Coroutine waitingFor;
		internal bool done;

		internal Coroutine(MonoBehaviour _owner, IEnumerator _routine) {
			owner = _owner;
			first = _routine;
			stack.Push(_routine);
		}

		internal bool startedWith(IEnumerator _routine) { return ReferenceEquals(first, _routine); }

		internal void stop() {
			done = true;
			owner.coroutines.Remove(this);
		}

		internal bool isReady() {
			if (done) {
				return false;
			}
			if (waitingFor != null) {
				return waitingFor.done;
			}
			return Time.frameCount >= resumeFrame && Time.time >= resumeAt;
		}

		/// Runs the routine until its next yield; nested enumerators run in place.
		internal void step() {
			waitingFor = null;
			while (!done && stack.Count > 0) {
				IEnumerator current = stack.Peek();
				bool moved;
				try {
					moved = current.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					stop();
					return;
				}
				if (done) {
					return;
				}
				if (!moved) {
					stack.Pop();
					continue;
				}
				object yielded = current.Current;
				if (yielded is IEnumerator) {
					stack.Push((IEnumerator)yielded);
					continue;
				}
				resumeFrame = Time.frameCount + 1;
				resumeAt = 0f;
				if (yielded is WaitForSeconds) {
					resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
				} else if (yielded is Coroutine) {
					waitingFor = (Coroutine)yielded;
				}
				return;
			}
			stop();
		}
	}

	/// <summary>
	/// Unity's LogType also has Assert = 1, which this stub leaves out.
	/// </summary>
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug {
		public static void Log(object _message) { Application.log(LogType.Log, _message); }
		public static void LogWarning(object _message) { Application.log(LogType.Warning, _message); }
		public static void LogError(object _message) { Application.log(LogType.Error, _message); }
		public static void LogException(Exception _exception) { Application.log(LogType.Exception, _exception); }
	}

	/// Calls messages by name on components, as Unity does: any access level, declared on the
	/// class or a base class, with no parameter or with the one given.
	internal static class Messages {
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo find(Type _type, string _name) {
			Dictionary<string, MethodInfo> methods;
			if (!cache.TryGetValue(_type, out methods)) {
				methods = new Dictionary<string, MethodInfo>();
				cache[_type] = methods;
			}
			MethodInfo method;
			if (methods.TryGetValue(_name, out method)) {
				return method;
			}
			for (Type t = _type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == _name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) {
						if (method == null || m.GetParameters().Length < method.GetParameters().Length) {
							method = m;
						}
					}
				}
			}
			methods[_name] = method;
			return method;
		}

		internal static bool has(Component _c, string _name) { return find(_c.GetType(), _name) != null; }

		internal static bool call(Component _c, string _name) { return send(_c, _name, null); }

		internal static bool send(Component _c, string _name, object _value) {
			MethodInfo method = find(_c.GetType(), _name);
			if (method == null) {
				return false;
			}
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null : new object[] { _value ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
			try {
				object result = method.Invoke(_c, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && _c is MonoBehaviour) {
					((MonoBehaviour)_c).StartCoroutine(routine);
				}
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return true;
		}
	}

	/// The loaded scene: every GameObject that is not a prefab asset.
	internal static class Scene {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Object> pendingDestroy = new List<Object>();

		internal static void addToScene(GameObject _root) {
			List<GameObject> tree = new List<GameObject>();
			_root.transform.collectTree(tree);
			foreach (GameObject g in tree) {
				g.isAsset = false;
				objects.Add(g);
			}
			foreach (GameObject g in tree) {
				if (g.isLive) {
					foreach (Component c in g.components.ToArray()) {
						if (!(c is MonoBehaviour)) {
							c.onLiveInternal();
						}
					}
					g.activateSelf();
				}
			}
		}

		internal static IEnumerable<GameObject> liveObjects() {
			foreach (GameObject g in objects.ToArray()) {
				if (g.isLive) {
					yield return g;
				}
			}
		}

		internal static List<Object> findAll(Type _type) {
			List<Object> found = new List<Object>();
			foreach (GameObject g in liveObjects()) {
				if (_type.IsInstanceOfType(g)) {
					found.Add(g);
				}
				foreach (Component c in g.components) {
					if (!c.m_destroyed && _type.IsInstanceOfType(c)) {
						found.Add(c);
					}
				}
			}
			return found;
		}

		internal static void scheduleDestroy(Object _o) {
			if (_o.m_destroyPending) {
				return;
			}
			_o.m_destroyPending = true;
			pendingDestroy.Add(_o);
		}

		internal static void flushDestroyed() {
			while (pendingDestroy.Count > 0) {
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) {
					destroyNow(o);
				}
			}
		}

		internal static void destroyNow(Object _o) {
			if (_o.m_destroyed) {
				return;
			}
			GameObject g = _o as GameObject;
			if (g != null) {
				// Destroying an asset is skipped silently here. Unity also leaves the asset in
				// place, but logs an error saying that destroying assets is not permitted.
				if (g.isAsset) {
					return;
				}
				List<GameObject> tree = new List<GameObject>();
				g.transform.collectTree(tree);
				foreach (GameObject member in tree) {
					if (member.isLive) {
						member.deactivateSelf();
					}
				}
				foreach (GameObject member in tree) {
					foreach (Component c in member.components.ToArray()) {
						destroyComponent(c, false);
					}
					member.m_destroyed = true;
					objects.Remove(member);
				}
				g.transform.attachTo(null);
				return;
			}
			Component component = _o as Component;
			if (component != null) {
				if (component.gameObject.isAsset) {
					return;
				}
				// Destroying a Transform here destroys its whole GameObject. Unity instead
				// refuses, keeps both, and logs an error telling the caller to destroy the
				// GameObject.
				if (component is Transform) {
					destroyNow(component.gameObject);
					return;
				}
				destroyComponent(component, component.gameObject.isLive);
				component.gameObject.components.Remove(component);
				return;
			}
			_o.m_destroyed = true;
		}

		private static void destroyComponent(Component _c, bool _disableFirst) {
			if (_c.m_destroyed) {
				return;
			}
			Behaviour b = _c as Behaviour;
			if (_disableFirst && b != null && b.enabled) {
				b.onDisableInternal();
			}
			MonoBehaviour mb = _c as MonoBehaviour;
			if (mb != null) {
				mb.StopAllCoroutines();
				PlayerLoop.cancelInvoke(mb, null);
				if (mb.awoken) {
					Messages.call(mb, "OnDestroy");
				}
			}
			_c.m_destroyed = true;
		}
	}

	/// Steps frames for the host: the stand-in's only clock.
	public static class PlayerLoop {
		private class Invocation {
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Invocation> invocations = new List<Invocation>();
		private static float fixedAccumulator;

		/// Raised once per fixed step after FixedUpdate, for the physics stand-in.
		internal static event Action<float> physicsStep;

		internal static void register(MonoBehaviour _b) { behaviours.Add(_b); }

		internal static void addInvoke(MonoBehaviour _target, string _method, float _delay, float _repeat) {
			invocations.Add(new Invocation { target = _target, method = _method, due = Time.time + _delay, repeat = _repeat });
		}

		internal static void cancelInvoke(MonoBehaviour _target, string _method) {
			invocations.RemoveAll((Invocation _i) => _i.target == (object)_target && (_method == null || _i.method == _method));
		}

		private static bool runs(MonoBehaviour _b) {
			return !_b.m_destroyed && _b.enabled && _b.m_gameObject.isLive;
		}

		private static void runStarts() {
			for (int i = 0; i < behaviours.Count; i++) {
				MonoBehaviour b = behaviours[i];
				if (!b.started && runs(b)) {
					b.started = true;
					Messages.call(b, "Start");
				}
			}
		}

		private static void callAll(string _message) {
			MonoBehaviour[] snapshot = behaviours.ToArray();
			foreach (MonoBehaviour b in snapshot) {
				if (b.started && runs(b) && Messages.has(b, _message)) {
					Messages.call(b, _message);
				}
			}
		}

		/// Runs one frame of _deltaSeconds of unscaled time.
		public static void Step(float _deltaSeconds) {
			float scaled = Mathf.Min(_deltaSeconds, Time.maximumDeltaTime) * Time.timeScale;
			Time.frameCount++;
			Time.unscaledDeltaTime = _deltaSeconds;
			Time.unscaledTime += _deltaSeconds;
			Time.deltaTime = scaled;
			Time.time += scaled;

			runStarts();

			fixedAccumulator += scaled;
			int steps = 0;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < 10) {
				fixedAccumulator -= Time.fixedDeltaTime;
				steps++;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				callAll("FixedUpdate");
				if (physicsStep != null) {
					physicsStep(Time.fixedDeltaTime);
				}
				Time.deltaTime = scaled;
			}
			if (steps == 10) {
				fixedAccumulator = 0f;
			}

			runStarts();
			callAll("Update");
			runInvocations();
			runCoroutines();
			callAll("LateUpdate");
			Scene.flushDestroyed();
			behaviours.RemoveAll((MonoBehaviour _b) => _b.m_destroyed);
			Input.endFrame();
		}

		/// Runs frames at _framesPerSecond until _seconds of unscaled time have passed.
		public static void Run(float _seconds, int _framesPerSecond = 60) {
			int frames = Mathf.Max(1, Mathf.RoundToInt(_seconds * _framesPerSecond));
			for (int i = 0; i < frames; i++) {
				Step(1f / _framesPerSecond);
			}
		}

		private static void runInvocations() {
			foreach (Invocation inv in invocations.ToArray()) {
				if (Time.time < inv.due || !invocations.Contains(inv)) {
					continue;
				}
				if (inv.repeat > 0f) {
					inv.due += inv.repeat;
				} else {
					invocations.Remove(inv);
				}
				if (!inv.target.m_destroyed && inv.target.m_gameObject.isLive) {
					Messages.call(inv.target, inv.method);
				}
			}
		}

		private static void runCoroutines() {
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.m_destroyed || b.coroutines.Count == 0) {
					continue;
				}
				foreach (Coroutine c in b.coroutines.ToArray()) {
					if (c.isReady()) {
						c.step();
					}
				}
			}
		}

		/// Destroys every scene object and clears the clock, so that a new game can start.
		public static void Reset() {
			foreach (GameObject g in Scene.objects.ToArray()) {
				if (g.transform.parent == null) {
					Scene.destroyNow(g);
				}
			}
			Scene.flushDestroyed();
			behaviours.Clear();
			invocations.Clear();
			fixedAccumulator = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Time.time = 0f;
			Time.unscaledTime = 0f;
			Time.fixedTime = 0f;
		}

		/// Sends OnApplicationFocus/OnApplicationPause/OnApplicationQuit to every live behaviour.
		public static void SendApplicationMessage(string _message, object _value) {
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.m_destroyed && b.m_gameObject.isLive) {
					Messages.send(b, _message, _value);
				}
			}
		}
	}
}
