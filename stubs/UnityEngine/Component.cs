// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour and RequireComponent (no Unity here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>Enabled for the frame loop: Behaviours by their flag, other components always.</summary>
		internal virtual bool IsEnabledForMessages { get { return true; } }
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_gameObject != null && m_awoken && !m_destroyed && m_gameObject.activeInHierarchy)
				{
					Messages.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal override bool IsEnabledForMessages { get { return m_enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message)
		{
			Debug.Log(message);
		}

		/// <summary>Runs the first step at once; later steps after Update, one frame per yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (m_gameObject == null || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Host.StartCoroutine(this, routine);
		}

		/// <summary>Starts the IEnumerator method of that name (any access, most-derived declaration).</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			for (Type t = GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == methodName && m.GetParameters().Length == 0 && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
					{
						return StartCoroutine((IEnumerator)m.Invoke(this, null));
					}
				}
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
	}

	/// <summary>A running coroutine; `yield return` it to wait until it ends.</summary>
	public sealed class Coroutine
	{
		/// <summary>
		/// Unlike Unity's Coroutine, which derives from YieldInstruction, this class has no base
		/// type and keeps its own running state in these fields.
		/// </summary>
		internal MonoBehaviour m_owner;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal Coroutine m_waitFor;
		internal int m_lastFrame = -1;
		internal bool m_done;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Holds a single required type, while Unity's RequireComponent also has constructors
		/// taking two or three types, kept in m_Type1 and m_Type2.
		/// </summary>
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
