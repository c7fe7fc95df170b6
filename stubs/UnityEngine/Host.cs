// Stand-in for the Unity player loop (no Unity here): the scene list, one frame at a time (Start, Update,
// coroutines, LateUpdate, end-of-frame destroys), message dispatch by name, and type lookup by class name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the host program (player, tests) calls to run the game.</summary>
	public static class Host
	{
		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<Object> s_pendingDestroy = new List<Object>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static string s_resourcesPath;
		private static bool s_resourcesPathSet;
		private static bool s_quitSent;
		private static MethodInfo s_simulate;
		private static bool s_simulateLooked;

		/// <summary>Folder read by Resources.Load; default: the nearest "Resources" folder above the current directory, then above the program.</summary>
		public static string ResourcesPath
		{
			get
			{
				if (!s_resourcesPathSet)
				{
					s_resourcesPath = FindResourcesFolder(Directory.GetCurrentDirectory()) ?? FindResourcesFolder(AppContext.BaseDirectory);
					s_resourcesPathSet = true;
				}
				return s_resourcesPath;
			}
			set
			{
				s_resourcesPath = value;
				s_resourcesPathSet = true;
				Resources.ClearCache();
			}
		}

		private static string FindResourcesFolder(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				if (d.Name == "Resources") return d.FullName;
				string p = Path.Combine(d.FullName, "Resources");
				if (Directory.Exists(p)) return p;
			}
			return null;
		}

		/// <summary>Application.persistentDataPath = dir, temporaryCachePath = dir/cache; both are created.</summary>
		public static void SetDataPath(string dir)
		{
			Application.SetDataPath(dir);
		}

		public static bool QuitRequested { get; private set; }

		/// <summary>Live scene objects without a parent, in creation order.</summary>
		public static IEnumerable<GameObject> Roots
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject g in s_objects)
				{
					if (!g.m_destroyed && g.transform.m_parent == null) list.Add(g);
				}
				return list;
			}
		}

		/// <summary>Queues a touch (screen pixels, origin bottom-left) seen by Input during the next frame.</summary>
		public static void Touch(int fingerId, TouchPhase phase, float x, float y)
		{
			Input.QueueTouch(fingerId, phase, x, y);
		}

		/// <summary>Queues a key press (down) or release (up) seen by Input during the next frame.</summary>
		public static void Key(KeyCode key, bool down)
		{
			Input.QueueKey(key, down);
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (Component c in LiveComponents())
			{
				if (!c.m_destroyed && c.m_awoken && c.m_gameObject.activeInHierarchy) Messages.Send(c, "OnApplicationPause", paused);
			}
		}

		/// <summary>Runs exactly one frame.</summary>
		public static void Frame()
		{
			int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			Time.Advance(1f / rate);
			Input.BeginFrame();
			SimulatePhysics(Time.deltaTime);
			List<Component> comps = LiveComponents();
			foreach (Component c in comps)
			{
				if (!c.m_started && Runs(c))
				{
					c.m_started = true;
					Messages.Send(c, "Start");
				}
			}
			foreach (Component c in comps)
			{
				if (c.m_started && Runs(c)) Messages.Send(c, "Update");
			}
			RunCoroutines();
			foreach (Component c in comps)
			{
				if (c.m_started && Runs(c)) Messages.Send(c, "LateUpdate");
			}
			ProcessDestroys();
			Input.EndFrame();
		}

		/// <summary>Forgets the whole scene (no messages), time, input, queued work and the resource cache.</summary>
		public static void Reset()
		{
			foreach (GameObject g in s_objects)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_pendingDestroy.Clear();
			s_coroutines.Clear();
			QuitRequested = false;
			s_quitSent = false;
			Application.targetFrameRate = 30;
			Time.Reset();
			Input.Reset();
			Resources.ClearCache();
		}

		private static bool Runs(Component c)
		{
			return !c.m_destroyed && c.m_awoken && c.IsEnabledForMessages && c.m_gameObject.activeInHierarchy;
		}

		private static List<Component> LiveComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject g in s_objects.ToArray())
			{
				if (g.m_destroyed) continue;
				foreach (Component c in g.m_components)
				{
					if (!(c is Transform)) list.Add(c);
				}
			}
			return list;
		}

		/// <summary>Calls a static UnityEngine.Physics.Simulate(float) when the physics stand-in has one.</summary>
		private static void SimulatePhysics(float dt)
		{
			if (!s_simulateLooked)
			{
				s_simulateLooked = true;
				Type p = typeof(Host).Assembly.GetType("UnityEngine.Physics");
				if (p != null) s_simulate = p.GetMethod("Simulate", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(float) }, null);
			}
			if (s_simulate == null) return;
			try
			{
				s_simulate.Invoke(null, new object[] { dt });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		// ---- scene ----

		internal static void Register(GameObject g)
		{
			s_objects.Add(g);
		}

		internal static GameObject FindObject(string name)
		{
			foreach (GameObject g in s_objects)
			{
				if (!g.m_destroyed && g.name == name && g.activeInHierarchy) return g;
			}
			return null;
		}

		/// <summary>Application.Quit: the flag, OnApplicationQuit once to every live component, the log line.</summary>
		internal static void RequestQuit()
		{
			QuitRequested = true;
			if (!s_quitSent)
			{
				s_quitSent = true;
				foreach (Component c in LiveComponents())
				{
					if (!c.m_destroyed && c.m_awoken) Messages.Send(c, "OnApplicationQuit");
				}
			}
			Debug.Log("Application.Quit");
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj)
		{
			if (obj == null) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed (" + obj.name + ")");
				return;
			}
			foreach (Object o in s_pendingDestroy)
			{
				if (ReferenceEquals(o, obj)) return;
			}
			s_pendingDestroy.Add(obj);
		}

		private static void ProcessDestroys()
		{
			for (int pass = 0; pass < 100 && s_pendingDestroy.Count > 0; pass++)
			{
				Object[] batch = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			s_objects.RemoveAll(g => g.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_done);
		}

		private static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				List<GameObject> sub = GameObject.Subtree(go);
				foreach (GameObject g in sub)
				{
					if (!g.activeInHierarchy) continue;
					StopCoroutinesOn(g);
					foreach (Component c in g.m_components.ToArray())
					{
						if (!c.m_destroyed && c.m_awoken && c.IsEnabledForMessages) Messages.Send(c, "OnDisable");
					}
				}
				foreach (GameObject g in sub)
				{
					foreach (Component c in g.m_components.ToArray())
					{
						if (!c.m_destroyed && c.m_awoken) Messages.Send(c, "OnDestroy");
					}
				}
				foreach (GameObject g in sub)
				{
					StopCoroutinesOn(g);
					foreach (Component c in g.m_components) c.m_destroyed = true;
					g.m_destroyed = true;
				}
				Transform t = go.transform;
				if (t.m_parent != null) t.m_parent.m_children.Remove(t);
				t.m_parent = null;
			}
			else if (comp != null && comp.m_gameObject != null)
			{
				GameObject g = comp.m_gameObject;
				if (comp.m_awoken && comp.IsEnabledForMessages && g.activeInHierarchy) Messages.Send(comp, "OnDisable");
				if (comp.m_awoken) Messages.Send(comp, "OnDestroy");
				StopCoroutines(comp as MonoBehaviour);
				g.m_components.Remove(comp);
				comp.m_destroyed = true;
			}
			else
			{
				o.m_destroyed = true;
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		/// <summary>Runs the routine to its next yield: null, numbers and other values wait a frame, an IEnumerator runs nested, a Coroutine is waited for.</summary>
		private static void Step(Coroutine co)
		{
			co.m_lastFrame = Time.frameCount;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_done = true;
					return;
				}
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0)
					{
						co.m_done = true;
						ResumeWaiters(co);
					}
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator)
				{
					co.m_stack.Push((IEnumerator)cur);
					continue;
				}
				if (cur is Coroutine) co.m_waitFor = (Coroutine)cur;
				return;
			}
		}

		/// <summary>A coroutine waiting for one that just ended goes on in the same frame.</summary>
		private static void ResumeWaiters(Coroutine done)
		{
			foreach (Coroutine w in s_coroutines.ToArray())
			{
				if (!w.m_done && ReferenceEquals(w.m_waitFor, done) && w.m_lastFrame != Time.frameCount && w.m_owner != null && w.m_owner.m_gameObject.activeInHierarchy)
				{
					w.m_waitFor = null;
					Step(w);
				}
			}
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner == null)
				{
					co.m_done = true;
					continue;
				}
				if (!co.m_owner.m_gameObject.activeInHierarchy || co.m_lastFrame == Time.frameCount) continue;
				if (co.m_waitFor != null)
				{
					if (!co.m_waitFor.m_done) continue;
					co.m_waitFor = null;
				}
				Step(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		/// <summary>Stops the owner's coroutines.</summary>
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			if (ReferenceEquals(owner, null)) return;
			foreach (Coroutine co in s_coroutines)
			{
				if (ReferenceEquals(co.m_owner, owner)) co.m_done = true;
			}
		}

		internal static void StopCoroutinesOn(GameObject g)
		{
			foreach (Coroutine co in s_coroutines)
			{
				if (ReferenceEquals(co.m_owner.m_gameObject, g)) co.m_done = true;
			}
		}

		// ---- types by class name ----

		private static readonly Dictionary<string, List<Type>> s_types = new Dictionary<string, List<Type>>();
		private static readonly HashSet<Assembly> s_indexed = new HashSet<Assembly>();
		private static bool s_gameLoadTried;

		/// <summary>
		/// A class by name across the loaded assemblies (the game's "Game" too), assignable to baseType.
		/// A global-namespace (or fully named) match wins, then UnityEngine, then any other namespace.
		/// </summary>
		internal static Type FindType(string name, Type baseType)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (!s_gameLoadTried)
			{
				s_gameLoadTried = true;
				try
				{
					Assembly.Load("Game");
				}
				catch (Exception)
				{
				}
			}
			// Only this engine's load context: a test may run the game in a context of its own.
			foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Host).Assembly).Assemblies)
			{
				if (!s_indexed.Contains(a)) Index(a);
			}
			List<Type> list;
			if (!s_types.TryGetValue(name, out list)) return null;
			Type best = null;
			int bestRank = int.MaxValue;
			foreach (Type t in list)
			{
				if (!baseType.IsAssignableFrom(t)) continue;
				int rank = t.FullName == name ? 0 : t.Namespace == "UnityEngine" ? 1 : 2;
				if (rank < bestRank)
				{
					best = t;
					bestRank = rank;
				}
			}
			return best;
		}

		private static void Index(Assembly a)
		{
			s_indexed.Add(a);
			string n = a.GetName().Name;
			if (a.IsDynamic || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard") return;
			Type[] types;
			try
			{
				types = a.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}
			foreach (Type t in types)
			{
				if (t == null) continue;
				AddType(t.Name, t);
				if (t.FullName != t.Name) AddType(t.FullName, t);
			}
		}

		private static void AddType(string key, Type t)
		{
			List<Type> list;
			if (!s_types.TryGetValue(key, out list))
			{
				list = new List<Type>();
				s_types[key] = list;
			}
			list.Add(t);
		}
	}

	/// <summary>Unity messages: a method found by name on the runtime type, most-derived declaration first, any access.</summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (s_cache.TryGetValue((type, name), out found)) return found;
			found = null;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				}
				if (list.Count > 0)
				{
					found = list.ToArray();
					break;
				}
			}
			s_cache[(type, name)] = found;
			return found;
		}

		/// <summary>
		/// Calls target's method of that name: with no parameters it is called without the value, with one it gets
		/// it. Exceptions are logged (stderr) and do not reach the caller. False when there is no such method.
		/// </summary>
		internal static bool Send(object target, string method, object arg = null)
		{
			MethodInfo[] ms = Find(target.GetType(), method);
			if (ms == null) return false;
			MethodInfo m = ms[0];
			foreach (MethodInfo x in ms)
			{
				if (x.GetParameters().Length == (arg != null ? 1 : 0))
				{
					m = x;
					break;
				}
			}
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object a = arg;
				if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
				else if (a != null && !pt.IsInstanceOfType(a))
				{
					try
					{
						a = Convert.ChangeType(a, pt);
					}
					catch (Exception)
					{
						Debug.LogError("SendMessage " + method + ": can't pass a " + arg.GetType().Name + " to " + target.GetType().Name);
						return true;
					}
				}
				args = new object[] { a };
			}
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}
	}
}
