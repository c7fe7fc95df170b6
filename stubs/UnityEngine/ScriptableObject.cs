// Stand-in for UnityEngine's ScriptableObject (no Unity here): a data asset created by type or class name.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		/// <summary>Creates it (any-access constructor), then sends Awake and OnEnable as Unity does.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = Create(type);
			if (so != null)
			{
				Messages.Send(so, "Awake");
				Messages.Send(so, "OnEnable");
			}
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>Construction only (Resources sets the members first, then sends the messages).</summary>
		internal static ScriptableObject Create(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
			try
			{
				return (ScriptableObject)Activator.CreateInstance(type, true);
			}
			catch (Exception e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
