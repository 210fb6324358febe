// Stand-in for UnityEngine's Application, Input, Screen, PlayerPrefs, SystemInfo, QualitySettings,
// RenderSettings and Gizmos (not Unity): state that the host sets or reads; PlayerPrefs kept in a
// file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	/// <summary>
	/// Holds engine state that the host sets and reads: screen size, a one-frame input queue,
	/// quality and render settings, and PlayerPrefs kept as a text file. Unlike Unity, Quit only
	/// flags quitRequested and does not end the process.
	/// </summary>
	public static class Application {
		public delegate void LogCallback(string _condition, string _stackTrace, LogType _type);

		/// Everything the game logs; the host prints it.
		public static event LogCallback logMessageReceived;

		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "scripts-data");
		public static string loadedLevelName { get; private set; } = "";

		/// Set by Quit; the host ends when it sees it.
		public static bool quitRequested { get; set; }
		/// The URLs OpenURL was asked to open, newest last; each is also logged, so the host prints it.
		public static readonly List<string> openedURLs = new List<string>();

		public static void Quit() {
			quitRequested = true;
			PlayerLoop.SendApplicationMessage("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void OpenURL(string _url) {
			openedURLs.Add(_url);
			log(LogType.Log, "OpenURL: " + _url);
		}

		/// <summary>
		/// Unlike Unity, which loads a scene from the build, this instantiates the GameObject in
		/// Resources with that name, names the copy after it, and logs an error if none exists.
		/// </summary>
		public static void LoadLevelAdditive(string _name) {
			GameObject scene = (GameObject)Resources.Load(_name, typeof(GameObject));
			if (scene == null) {
				Debug.LogError("Level '" + _name + "' couldn't be loaded because it is not in the Resources.");
				return;
			}
			loadedLevelName = _name;
			Object.Instantiate(scene).name = scene.name;
		}

		internal static void log(LogType _type, object _message) {
			string text = _message == null ? "Null" : _message.ToString();
			if (logMessageReceived != null) {
				logMessageReceived(text, "", _type);
			}
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class SystemInfo {
		public static bool supportsImageEffects { get { return false; } }
	}

	public static class QualitySettings {
		public static int currentLevel { get; private set; }
		/// <summary>
		/// Only records the index; the second argument is ignored.
		/// </summary>
		public static void SetQualityLevel(int _index, bool _applyExpensiveChanges) { currentLevel = _index; }
	}

	public static class RenderSettings {
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
	}

	public static class Gizmos {
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 _center, float _radius) { }
	}

	public static class StaticBatchingUtility {
		public static void Combine(GameObject[] _gameObjects, GameObject _staticBatchRoot) { }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode {
		Escape = 27, D = 100, P = 112, T = 116, X = 120,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278
	}

	/// The host sets touches and keys for the next frame; they last one frame.
	public static class Input {
		private static readonly List<Touch> touches = new List<Touch>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int _index) { return touches[_index]; }
		public static bool GetKeyDown(KeyCode _key) { return down.Contains(_key); }
		public static bool GetKeyUp(KeyCode _key) { return up.Contains(_key); }
		public static bool GetKey(KeyCode _key) { return held.Contains(_key); }

		/// Presses and releases a key within the next frame.
		public static void SimulateKeyPress(KeyCode _key) {
			down.Add(_key);
			up.Add(_key);
		}

		/// Puts a touch on the screen for the next frame.
		public static void SimulateTouch(Touch _touch) { touches.Add(_touch); }

		internal static void endFrame() {
			touches.Clear();
			down.Clear();
			up.Clear();
		}
	}

	/// Keeps its values in a plain text file in Application.persistentDataPath.
	public static class PlayerPrefs {
		private static Dictionary<string, object> values;
		private static string loadedFrom;

		private static string filePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, object> store {
			get {
				if (values == null || loadedFrom != filePath) {
					load();
				}
				return values;
			}
		}

		private static void load() {
			values = new Dictionary<string, object>();
			loadedFrom = filePath;
			if (!File.Exists(loadedFrom)) {
				return;
			}
			foreach (string line in File.ReadAllLines(loadedFrom)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) {
					continue;
				}
				string key = Uri.UnescapeDataString(parts[1]);
				string value = Uri.UnescapeDataString(parts[2]);
				if (parts[0] == "i") {
					values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				} else if (parts[0] == "f") {
					values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				} else {
					values[key] = value;
				}
			}
		}

		/// <summary>
		/// Writes one tab-separated line per key: a kind letter (i, f or s), the escaped key and
		/// the escaped value. Unity keeps PlayerPrefs in a per-platform store instead.
		/// </summary>
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in store) {
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(filePath, text.ToString());
		}

		private static void set(string _key, object _value) {
			store[_key] = _value;
		}

		public static void SetInt(string _key, int _value) { set(_key, _value); }
		public static void SetString(string _key, string _value) { set(_key, _value); }
		public static bool HasKey(string _key) { return store.ContainsKey(_key); }
		public static int GetInt(string _key) { return GetInt(_key, 0); }
		public static string GetString(string _key) { return GetString(_key, ""); }

		public static int GetInt(string _key, int _default) {
			object value;
			return store.TryGetValue(_key, out value) && value is int ? (int)value : _default;
		}

		public static string GetString(string _key, string _default) {
			object value;
			return store.TryGetValue(_key, out value) && value is string ? (string)value : _default;
		}

		public static void DeleteKey(string _key) { store.Remove(_key); }
		public static void DeleteAll() { store.Clear(); }

		/// Every key with its value, for the host's `prefs` command.
		public static IEnumerable<KeyValuePair<string, object>> All() { return store; }
	}
}
