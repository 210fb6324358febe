// The host's part of the game: sets the save folder, puts the first scene in play, runs the
// player loop at 60 frames a second and acts as the player's finger and the clock, one typed
// command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
	private const float FRAME = 1f / 60f;
	private const float STARTUP_SECONDS = 2f;

	private static TextWriter output;

	public static int Main(string[] _args) {
		return run(Console.In, Console.Out, _args.Length > 0 ? _args[0] : Path.Combine(Path.GetTempPath(), "runner-save"));
	}

	/// Plays the commands read from _input, writing what the game shows and logs to _output.
	public static int run(TextReader _input, TextWriter _output, string _dataPath) {
		output = _output;
		Application.persistentDataPath = _dataPath;
		Directory.CreateDirectory(Application.persistentDataPath);
		Application.logMessageReceived += (string _text, string _stack, LogType _type) => {
			output.WriteLine((_type == LogType.Log ? "log: " : _type.ToString().ToLowerInvariant() + ": ") + _text);
		};
		Object.Instantiate(Resources.Load<GameObject>("MainMenu")).name = "MainMenu";
		// The first scene runs its opening (gear loading, the party cards' intro colours) before
		// the player's first command, as on a device.
		PlayerLoop.Run(STARTUP_SECONDS);

		string line;
		while (!Application.quitRequested && (line = _input.ReadLine()) != null) {
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) {
				continue;
			}
			output.WriteLine("> " + line.Trim());
			string argument = words.Length > 1 ? words[1] : "";
			switch (words[0]) {
				case "tap": tap(argument); break;
				case "swipe": swipe(argument); break;
				case "type": type(argument); break;
				case "back": Input.SimulateKeyPress(KeyCode.Escape); PlayerLoop.Step(FRAME); break;
				case "wait": PlayerLoop.Run(float.Parse(argument, CultureInfo.InvariantCulture)); break;
				case "show": show(); break;
				case "prefs": prefs(); break;
				case "quit": Application.Quit(); break;
				default: output.WriteLine("unknown command: " + words[0] + " (tap, swipe, type, back, wait, show, prefs, quit)"); break;
			}
		}
		if (!Application.quitRequested) {
			Application.Quit();
		}
		return 0;
	}

	/// Every active object, parents before children.
	private static List<GameObject> activeObjects() {
		List<GameObject> found = new List<GameObject>();
		foreach (Transform t in Object.FindObjectsOfType<Transform>()) {
			if (t.parent == null) {
				collect(t, found);
			}
		}
		return found;
	}

	private static void collect(Transform _t, List<GameObject> _found) {
		_found.Add(_t.gameObject);
		foreach (Transform child in _t) {
			if (child.gameObject.activeSelf) {
				collect(child, _found);
			}
		}
	}

	private static string path(Transform _t) {
		return _t.parent == null ? _t.name : path(_t.parent) + "/" + _t.name;
	}

	/// Taps the active object whose path ends with the argument, preferring one that takes clicks,
	/// else the clickable object holding a label with that text.
	private static void tap(string _target) {
		GameObject best = null;
		foreach (GameObject g in activeObjects()) {
			string p = path(g.transform);
			if (p == _target || p.EndsWith("/" + _target)) {
				bool clickable = g.GetComponent<Collider>() != null || g.GetComponent<UIButton>() != null;
				if (best == null || (clickable && best.GetComponent<Collider>() == null && best.GetComponent<UIButton>() == null)) {
					best = g;
				}
			}
		}
		if (best == null) {
			best = clickableWithLabel(_target);
		}
		if (best == null) {
			output.WriteLine("nothing active named " + _target);
			return;
		}
		UICamera.Click(best);
		PlayerLoop.Step(FRAME);
	}

	/// The nearest clickable object holding an active label whose text (line breaks as spaces) is _text.
	private static GameObject clickableWithLabel(string _text) {
		foreach (GameObject g in activeObjects()) {
			UILabel label = g.GetComponent<UILabel>();
			if (label != null && string.Equals(label.text.Replace("\n", " ").Trim(), _text, StringComparison.OrdinalIgnoreCase)) {
				for (Transform t = g.transform; t != null; t = t.parent) {
					if (t.GetComponent<Collider>() != null || t.GetComponent<UIButton>() != null) {
						return t.gameObject;
					}
				}
			}
		}
		return null;
	}

	/// A finger drawn a fifth of the screen in one direction over six frames.
	private static void swipe(string _direction) {
		Vector2 step;
		switch (_direction) {
			case "left": step = new Vector2(-1f, 0f); break;
			case "right": step = new Vector2(1f, 0f); break;
			case "up": step = new Vector2(0f, 1f); break;
			case "down": step = new Vector2(0f, -1f); break;
			default: output.WriteLine("swipe left|right|up|down"); return;
		}
		step *= Screen.height / 20f;
		Vector2 position = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Input.SimulateTouch(new Touch { fingerId = 0, position = position, phase = TouchPhase.Began });
		PlayerLoop.Step(FRAME);
		for (int i = 0; i < 4; i++) {
			position += step;
			Input.SimulateTouch(new Touch { fingerId = 0, position = position, deltaPosition = step, phase = TouchPhase.Moved });
			PlayerLoop.Step(FRAME);
		}
		Input.SimulateTouch(new Touch { fingerId = 0, position = position, phase = TouchPhase.Ended });
		PlayerLoop.Step(FRAME);
	}

	private static void type(string _text) {
		UIInput[] inputs = Object.FindObjectsOfType<UIInput>();
		if (inputs.Length == 0) {
			output.WriteLine("no input is open");
			return;
		}
		inputs[inputs.Length - 1].value = _text;
		PlayerLoop.Step(FRAME);
	}

	private static void show() {
		StringBuilder text = new StringBuilder();
		foreach (GameObject g in activeObjects()) {
			UILabel label = g.GetComponent<UILabel>();
			bool button = g.GetComponent<UIButton>() != null || (g.GetComponent<Collider>() != null && g.GetComponent<UIWidget>() != null);
			if ((label != null && label.enabled && !string.IsNullOrEmpty(label.text)) || button) {
				text.Append(path(g.transform));
				if (button) {
					text.Append(" [button]");
				}
				if (label != null && !string.IsNullOrEmpty(label.text)) {
					text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
				}
				TextGradientFlash flash = g.GetComponent<TextGradientFlash>();
				if (flash != null && flash.enabled) {
					text.Append(" [flashing]");
				}
				text.Append('\n');
			}
		}
		output.Write(text.ToString());
	}

	private static void prefs() {
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, object> pair in PlayerPrefs.All()) {
			lines.Add(pair.Key + " = " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
		}
		lines.Sort(StringComparer.Ordinal);
		output.WriteLine(string.Join("\n", lines));
	}
}
