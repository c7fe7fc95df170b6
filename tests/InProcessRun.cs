// Runs the host inside the test process, in its own AssemblyLoadContext, so that the game's
// statics start fresh and a test's own call (e.g. approving a purchase in the billing stand-in)
// reaches that run's stand-ins before the script starts.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

public static class InProcessRun
{
	/// <summary>
	/// Loads Stubs, Game and Player afresh, lets setup call into the new Stubs assembly, then runs
	/// the script with the save folder dataDir. Stdout and stderr of the run are captured.
	/// </summary>
	public static PlayerRun Start(string script, string dataDir, Action<Assembly> setup)
	{
		string bin = Path.GetDirectoryName(typeof(Program).Assembly.Location);
		AssemblyLoadContext context = new AssemblyLoadContext("run" + Guid.NewGuid().ToString("N"), true);
		context.Resolving += (c, name) => {
			string path = Path.Combine(bin, name.Name + ".dll");
			return File.Exists(path) ? c.LoadFromAssemblyPath(path) : null;
		};
		Assembly stubs = context.LoadFromAssemblyPath(Path.Combine(bin, "Stubs.dll"));
		context.LoadFromAssemblyPath(Path.Combine(bin, "Game.dll"));
		Assembly player = context.LoadFromAssemblyPath(Path.Combine(bin, "Player.dll"));
		string scriptFile = Path.Combine(dataDir, "script.txt");
		File.WriteAllText(scriptFile, script);

		TextWriter oldOut = Console.Out, oldErr = Console.Error;
		StringWriter output = new StringWriter(), error = new StringWriter();
		string oldDir = Directory.GetCurrentDirectory();
		try {
			Console.SetOut(output);
			Console.SetError(error);
			Directory.SetCurrentDirectory(PlayerRun.RepoRoot());
			using (context.EnterContextualReflection()) {
				setup?.Invoke(stubs);
				int code = (int)player.GetType("Program").GetMethod("Main").Invoke(null, new object[] { new[] { "--data", dataDir, scriptFile } });
				return new PlayerRun { Out = output.ToString(), Err = error.ToString(), ExitCode = code };
			}
		} finally {
			Console.SetOut(oldOut);
			Console.SetError(oldErr);
			Directory.SetCurrentDirectory(oldDir);
			context.Unload();
		}
	}

	/// <summary>Calls a public static method of a stand-in type in the run's own Stubs assembly.</summary>
	public static void Call(Assembly stubs, string type, string method, params object[] args)
	{
		stubs.GetType(type).GetMethod(method).Invoke(null, args);
	}
}
