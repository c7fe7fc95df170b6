// Not a stand-in: reads the listings the GoogleIAB and PlayGameServices stand-ins keep beside the program.
using System;
using System.Collections.Generic;
using System.IO;

internal static class Listing
{
	/// <summary>The tab-separated columns of each line of folder/file beside the program ('#' starts a comment line); none, with a warning, when the file is missing.</summary>
	internal static IEnumerable<string[]> Read(string folder, string file, string what)
	{
		string path = Path.Combine(AppContext.BaseDirectory, folder, file);
		if (!File.Exists(path))
		{
			UnityEngine.Debug.LogWarning(folder + ": no " + what + " list at " + path);
			yield break;
		}
		foreach (string raw in File.ReadAllLines(path))
		{
			string line = raw.Trim();
			if (line.Length > 0 && !line.StartsWith("#")) yield return line.Split('\t');
		}
	}
}
