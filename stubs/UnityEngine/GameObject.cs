// Stand-in for UnityEngine's GameObject (no Unity here): components by type or class name, active flags,
// layer, tag, scene lookup by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		private Transform m_transform;

		public int layer { get; set; }
		public string tag { get; set; }

		public GameObject(string name) : this(name, false) { }

		/// <summary>An asset GameObject (a prefab loaded by Resources) is not in the scene.</summary>
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			tag = "Untagged";
			m_isAsset = asset;
			m_transform = (Transform)CreateComponent(typeof(Transform));
			m_components.Add(m_transform);
			if (!asset) Host.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_isAsset) return false;
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf) return false;
				}
				return true;
			}
		}

		/// <summary>Unity 3 style flag: reads activeInHierarchy, writes like SetActive.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			ChangeActivation(this, delegate { m_activeSelf = value; });
		}

		public void SetActiveRecursively(bool state)
		{
			ChangeActivation(this, delegate
			{
				foreach (GameObject g in Subtree(this)) g.m_activeSelf = state;
			});
		}

		// ---- components ----

		public Component AddComponent(string className)
		{
			Type t = Host.FindType(className, typeof(Component));
			if (t == null)
			{
				Debug.LogError("AddComponent: can't add component because class '" + className + "' doesn't exist!");
				return null;
			}
			return AddComponent(t);
		}

		public T AddComponent<T>() where T : Component
		{
			return AddComponent(typeof(T)) as T;
		}

		/// <summary>Adds the component (required ones first); Awake and OnEnable run at once when the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			if (m_destroyed) return null;
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: can't add component of type '" + componentType + "'");
				return null;
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			}
			Component c = CreateComponent(componentType);
			if (c == null) return null;
			m_components.Add(c);
			if (activeInHierarchy)
			{
				c.m_awoken = true;
				Messages.Send(c, "Awake");
				if (!c.m_destroyed && c.IsEnabledForMessages && activeInHierarchy) Messages.Send(c, "OnEnable");
			}
			return c;
		}

		/// <summary>Constructs with the (any access) parameterless constructor, owner set before field initialisers run.</summary>
		private Component CreateComponent(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null)
			{
				Debug.LogError("AddComponent: '" + t.Name + "' has no parameterless constructor");
				return null;
			}
			Component c = (Component)RuntimeHelpers.GetUninitializedObject(t);
			c.m_gameObject = this;
			try
			{
				ctor.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		/// <summary>By exact class name, else by the name of a base class.</summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			}
			foreach (Component c in m_components)
			{
				for (Type t = c.GetType().BaseType; t != null; t = t.BaseType)
				{
					if (t.Name == type) return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
			{
				if (c is T) list.Add((T)c);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject g in Subtree(this))
			{
				if (!includeInactive && !g.activeInHierarchy && !m_isAsset) continue;
				foreach (Component c in g.m_components)
				{
					if (c is T) list.Add((T)c);
				}
			}
			return list.ToArray();
		}

		/// <summary>Calls the method of that name on every component (see Messages.Send); inactive objects get nothing.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in m_components.ToArray())
			{
				if (!c.m_destroyed) Messages.Send(c, methodName, value);
			}
		}

		/// <summary>The first live, active scene object with that name.</summary>
		public static GameObject Find(string name)
		{
			return Host.FindObject(name);
		}

		// ---- activation ----

		/// <summary>The object and all objects below it, parents first.</summary>
		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(root, list);
			return list;
		}

		private static void AddSubtree(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			foreach (Transform t in g.m_transform.m_children) AddSubtree(t.m_gameObject, list);
		}

		/// <summary>Runs a change that may alter activeInHierarchy below root, then sends Awake/OnEnable/OnDisable.</summary>
		internal static void ChangeActivation(GameObject root, Action change)
		{
			List<GameObject> sub = Subtree(root);
			bool[] was = new bool[sub.Count];
			for (int i = 0; i < sub.Count; i++) was[i] = sub[i].activeInHierarchy;
			change();
			for (int i = 0; i < sub.Count; i++)
			{
				bool now = sub[i].activeInHierarchy;
				if (now != was[i]) OnActivation(sub[i], now);
			}
		}

		/// <summary>Sends the activation messages to every object below root that is (now) active.</summary>
		internal static void Activate(GameObject root, bool now)
		{
			foreach (GameObject g in Subtree(root))
			{
				if (g.activeInHierarchy == now) OnActivation(g, now);
			}
		}

		private static void OnActivation(GameObject g, bool now)
		{
			if (!now) Host.StopCoroutinesOn(g);
			foreach (Component c in g.m_components.ToArray())
			{
				if (c.m_destroyed || g.activeInHierarchy != now) continue;
				if (now)
				{
					if (!c.m_awoken)
					{
						c.m_awoken = true;
						Messages.Send(c, "Awake");
					}
					if (!c.m_destroyed && c.IsEnabledForMessages && g.activeInHierarchy) Messages.Send(c, "OnEnable");
				}
				else if (c.m_awoken && c.IsEnabledForMessages)
				{
					Messages.Send(c, "OnDisable");
				}
			}
		}
	}
}
