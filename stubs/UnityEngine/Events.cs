// Stand-in for UnityEngine.Events.UnityEvent (not Unity): calls wired in a prefab (target + method
// name) and listeners added in code, run by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	[Serializable]
	public class PersistentCall {
		public Object target;
		public string methodName;
	}

	[Serializable]
	public class UnityEvent {
		[SerializeField] private List<PersistentCall> calls = new List<PersistentCall>();
		[NonSerialized] private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction _call) { listeners.Add(_call); }
		public void RemoveListener(UnityAction _call) { listeners.Remove(_call); }

		public void Invoke() {
			foreach (PersistentCall call in calls) {
				if (call.target is GameObject) {
					((GameObject)call.target).SendMessage(call.methodName);
				} else if (call.target is Component && call.target != null) {
					Messages.send((Component)call.target, call.methodName, null);
				}
			}
			foreach (UnityAction listener in listeners.ToArray()) {
				listener();
			}
		}
	}
}

namespace UnityEngine.UI {
	/// Holds the namespace that a game file names in a using directive; nothing of it is used.
	internal static class NamespaceHolder { }
}
