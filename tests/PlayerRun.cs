// Runs the host (player) as a separate process, as a person would: statics in src make one run
// per process the safe choice.
using System;
using System.Diagnostics;
using System.IO;

public class PlayerRun
{
	public string Out;
	public string Err;
	public int ExitCode;

	/// <summary>Runs the script with the save folder dataDir; waits at most two minutes.</summary>
	public static PlayerRun Start(string script, string dataDir)
	{
		string dll = typeof(Program).Assembly.Location;
		ProcessStartInfo psi = new ProcessStartInfo("dotnet");
		psi.ArgumentList.Add(dll);
		psi.ArgumentList.Add("--data");
		psi.ArgumentList.Add(dataDir);
		psi.RedirectStandardInput = true;
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardError = true;
		psi.WorkingDirectory = RepoRoot();
		using (Process p = Process.Start(psi)) {
			var err = p.StandardError.ReadToEndAsync();
			var output = p.StandardOutput.ReadToEndAsync();
			p.StandardInput.Write(script);
			p.StandardInput.Close();
			if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException("player did not end"); }
			return new PlayerRun { Out = output.Result, Err = err.Result, ExitCode = p.ExitCode };
		}
	}

	/// <summary>A new empty save folder.</summary>
	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "cat-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>The folder holding Game.slnx, above the test binaries or the current folder.</summary>
	public static string RepoRoot([System.Runtime.CompilerServices.CallerFilePath] string source = "")
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), source }) {
			for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir)) {
				if (File.Exists(Path.Combine(dir, "Game.slnx"))) return dir;
			}
		}
		throw new DirectoryNotFoundException("Game.slnx not found");
	}
}
