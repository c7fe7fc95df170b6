// The host: does the engine's part. It builds what the scene held (the NGUI root and a GameObject
// holding Main), then runs frames and feeds input from a script (a file, or stdin).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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
			Vector2? q = w.Length > 2 ? new Vector2(F(w[1]), F(w[2])) : CentreOf(w[1]);
			if (q == null) break;
			Vector2 p = q.Value;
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

	/// <summary>
	/// Prints every visible object (active, not hidden by a MenuSprite or a switched-off renderer),
	/// indented by depth, with its screen rectangle [left,bottom width x height] in screen pixels
	/// (origin bottom-left, as touches) for widgets and UI colliders, else its world position, a
	/// widget's alpha when below 1, and its text if it shows one.
	/// </summary>
	public static void Dump()
	{
		foreach (GameObject go in Host.Roots) Dump(go.transform, 0);
	}

	static void Dump(Transform t, int depth)
	{
		if (!Visible(t.gameObject)) return;
		string text = TextOf(t.gameObject);
		Vector3 p = t.position;
		Rect? r = RectOf(t.gameObject);
		string where = r.HasValue
			? string.Format(CultureInfo.InvariantCulture, " [{0:0.#},{1:0.#} {2:0.#}x{3:0.#}]", r.Value.x, r.Value.y, r.Value.width, r.Value.height)
			: string.Format(CultureInfo.InvariantCulture, " ({0:0.##},{1:0.##},{2:0.##})", p.x, p.y, p.z);
		UIWidget w = t.GetComponent<UIWidget>();
		if (w != null && w.color.a < 1f) where += string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", w.color.a);
		Console.WriteLine(new string(' ', depth * 2) + t.gameObject.name + where
			+ (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : ""));
		foreach (Transform c in t) Dump(c, depth + 1);
	}

	static bool Visible(GameObject go)
	{
		Sprite sprite = go.GetComponent<Sprite>();
		Renderer r = go.GetComponent<Renderer>();
		return go.activeSelf && (sprite == null || sprite.IsVisible()) && (r == null || r.enabled);
	}

	/// <summary>The text a label (UILabel, SysFontText) shows, if any.</summary>
	static string TextOf(GameObject go)
	{
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) return label.text;
		SysFontText sys = go.GetComponent<SysFontText>();
		return sys != null ? sys.Text : null;
	}

	/// <summary>The screen rectangle of a widget, else of an enabled collider on the UI layer.</summary>
	static Rect? RectOf(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		BoxCollider bc = go.GetComponent<BoxCollider>();
		Vector3 a, b;
		if (w != null) {
			Vector3[] c = w.worldCorners;
			a = Vector3.Min(c[0], c[2]);
			b = Vector3.Max(c[0], c[2]);
		} else if (bc != null && bc.enabled && go.layer == UICamera.UI_LAYER) {
			a = bc.bounds.min;
			b = bc.bounds.max;
		} else {
			return null;
		}
		Vector2 s0 = UICamera.WorldToScreen(a), s1 = UICamera.WorldToScreen(b);
		return new Rect(s0.x, s0.y, s1.x - s0.x, s1.y - s0.y);
	}

	/// <summary>
	/// The screen point at the centre of the front-most visible object of that name with an enabled
	/// UI collider, else of any visible object of that name.
	/// </summary>
	static Vector2? CentreOf(string name)
	{
		GameObject best = null, any = null;
		foreach (GameObject root in Host.Roots) Find(root.transform, name, ref best, ref any);
		if (best != null) return UICamera.WorldToScreen(best.GetComponent<BoxCollider>().bounds.center);
		if (any == null) { Console.Error.WriteLine("tap: no visible object " + name); return null; }
		Rect? r = RectOf(any);
		return r.HasValue ? r.Value.center : UICamera.WorldToScreen(any.transform.position);
	}

	static void Find(Transform t, string name, ref GameObject best, ref GameObject any)
	{
		if (!Visible(t.gameObject)) return;
		if (t.name == name) {
			BoxCollider bc = t.GetComponent<BoxCollider>();
			if (bc != null && bc.enabled && t.gameObject.layer == UICamera.UI_LAYER) {
				if (best == null || bc.bounds.center.z < best.GetComponent<BoxCollider>().bounds.center.z) best = t.gameObject;
			} else if (any == null) {
				any = t.gameObject;
			}
		}
		foreach (Transform c in t) Find(c, name, ref best, ref any);
	}
}
