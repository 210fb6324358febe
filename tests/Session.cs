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
			return _name.Name == "Scripts" || _name.Name == "Host" ? LoadFromAssemblyPath(file) : null;
		}
	}

	/// Runs the commands (one a line) and returns what the host printed.
	public static string play(string _commands, string _dataPath = null) {
		GameContext context = new GameContext();
		try {
			Assembly host = context.LoadFromAssemblyName(new AssemblyName("Host"));
			StringWriter output = new StringWriter();
			MethodInfo run = host.GetType("Program").GetMethod("run");
			run.Invoke(null, new object[] { new StringReader(_commands), output, _dataPath ?? newDataPath() });
			return output.ToString();
		} finally {
			context.Unload();
		}
	}

	public static string newDataPath() {
		return Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
	}
}
