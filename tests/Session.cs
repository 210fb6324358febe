using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// Plays a host session (the README's start, fed typed commands) in a fresh copy of the game's
/// assemblies, so each session starts with the game's static state as a new process would.
public static class Session {
	private class GameContext : AssemblyLoadContext {
		public GameContext() : base(true) { }

		protected override Assembly Load(AssemblyName _name) {
			string file = Path.Combine(AppContext.BaseDirectory, _name.Name + ".dll");
			return _name.Name == "Scripts" || _name.Name == "Host" || _name.Name == "Tests" ? LoadFromAssemblyPath(file) : null;
		}
	}

	/// Feeds the commands to the host; a "#call name argument" line runs the static method name of
	/// the hooks class inside the session's copy of the game and writes its answer to the output.
	private class HookReader : StringReader {
		private readonly Type hooks;
		private readonly TextWriter output;

		public HookReader(string _commands, Type _hooks, TextWriter _output) : base(_commands) {
			hooks = _hooks;
			output = _output;
		}

		public override string ReadLine() {
			string line = base.ReadLine();
			if (line != null && line.StartsWith("#call ")) {
				string[] words = line.Substring(6).Split(' ', 2);
				MethodInfo method = hooks.GetMethod(words[0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
				output.WriteLine((string)method.Invoke(null, new object[] { words.Length > 1 ? words[1] : "" }));
			}
			return line;
		}
	}

	/// Runs the commands (one a line) and returns what the host printed.
	public static string play(string _commands, string _dataPath = null, string _hooksClass = null) {
		GameContext context = new GameContext();
		try {
			Assembly host = context.LoadFromAssemblyName(new AssemblyName("Host"));
			Type hooks = _hooksClass == null ? null : context.LoadFromAssemblyName(new AssemblyName("Tests")).GetType(_hooksClass);
			StringWriter output = new StringWriter();
			MethodInfo run = host.GetType("Program").GetMethod("run");
			run.Invoke(null, new object[] { new HookReader(_commands, hooks, output), output, _dataPath ?? newDataPath() });
			return output.ToString();
		} finally {
			context.Unload();
		}
	}

	public static string newDataPath() {
		return Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
	}
}
