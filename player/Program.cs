// The host: does the engine's part. It builds what the scene held (the NGUI root and a GameObject
// holding Main), then runs frames and feeds input from a script (a file, or stdin).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Numbers in data and scripts are written with a dot, whatever the machine's culture.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string script = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) Host.SetDataPath(args[++i]);
			else script = args[i];
		}
		TextReader input = script == null ? Console.In : new StreamReader(script);
		BuildScene();
		string line;
		while ((line = input.ReadLine()) != null && !Host.QuitRequested) {
			if (!Run(line.Trim())) break;
		}
		Console.Out.Flush();
		return 0;
	}

	/// <summary>The scene: "UI Root" > "Camera" (UICamera) > "Panel", then the object holding Main.</summary>
	public static void BuildScene()
	{
		GameObject root = new GameObject("UI Root");
		GameObject cam = new GameObject("Camera");
		cam.transform.parent = root.transform;
		cam.AddComponent("Camera");
		cam.AddComponent("UICamera");
		GameObject panel = new GameObject("Panel");
		panel.transform.parent = cam.transform;
		panel.AddComponent("UIPanel");
		new GameObject("Main").AddComponent("Main");
	}

	/// <summary>Runs one script command; false ends the script.</summary>
	public static bool Run(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		switch (w[0]) {
		case "frames": Frames(int.Parse(w[1])); break;
		case "tap":
			Vector2 p = w.Length > 2 ? new Vector2(F(w[1]), F(w[2])) : CentreOf(w[1]);
			Host.Touch(0, TouchPhase.Began, p.x, p.y); Frames(1);
			Host.Touch(0, TouchPhase.Ended, p.x, p.y); Frames(1);
			break;
		case "swipe":
			float x1 = F(w[1]), y1 = F(w[2]), x2 = F(w[3]), y2 = F(w[4]);
			int n = Math.Max(1, int.Parse(w[5]));
			Host.Touch(0, TouchPhase.Began, x1, y1); Frames(1);
			for (int i = 1; i <= n; i++) {
				Host.Touch(0, TouchPhase.Moved, x1 + (x2 - x1) * i / n, y1 + (y2 - y1) * i / n); Frames(1);
			}
			Host.Touch(0, TouchPhase.Ended, x2, y2); Frames(1);
			break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
			Host.Key(key, true); Frames(1);
			Host.Key(key, false); Frames(1);
			break;
		case "pause": Host.ApplicationPause(true); break;
		case "resume": Host.ApplicationPause(false); break;
		case "dump": Dump(); break;
		case "quit": return false;
		default: Console.Error.WriteLine("unknown command: " + line); break;
		}
		return true;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Host.QuitRequested; i++) Host.Frame();
	}

	/// <summary>Prints every active object, indented by depth, with its text if it shows one.</summary>
	public static void Dump()
	{
		foreach (GameObject go in Host.Roots) Dump(go.transform, 0);
	}

	static void Dump(Transform t, int depth)
	{
		if (!t.gameObject.activeSelf) return;
		string text = TextOf(t.gameObject);
		Vector3 p = t.position;
		Console.WriteLine(new string(' ', depth * 2) + t.gameObject.name
			+ string.Format(CultureInfo.InvariantCulture, " ({0:0.##},{1:0.##},{2:0.##})", p.x, p.y, p.z)
			+ (text != null ? " \"" + text + "\"" : ""));
		foreach (Transform c in t) Dump(c, depth + 1);
	}

	/// <summary>The text of a label-like component (a "text" or "Text" property), if any.</summary>
	static string TextOf(GameObject go)
	{
		foreach (Component c in go.GetComponents<Component>()) {
			PropertyInfo pi = c.GetType().GetProperty("text") ?? c.GetType().GetProperty("Text");
			if (pi != null && pi.PropertyType == typeof(string) && pi.CanRead) return (string)pi.GetValue(c);
		}
		return null;
	}

	/// <summary>The screen point of the first active object of that name.</summary>
	static Vector2 CentreOf(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Console.Error.WriteLine("tap: no visible object " + name); return new Vector2(-1, -1); }
		Vector3 p = go.transform.position;
		return new Vector2(p.x, p.y);
	}
}
