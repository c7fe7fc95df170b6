// Stand-in for UnityEngine.Object (no Unity here): name, "fake null" after Destroy, Destroy deferred to the
// end of the frame, Instantiate cloning a whole GameObject hierarchy with its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Object: a destroyed object equals null and tests false, a component's name
	/// is its GameObject's name, and Destroy is handed to Host's queue. Instantiate copies a
	/// GameObject and all its descendants and components field by field rather than through
	/// serialization. It then points each copied reference into the original hierarchy at the
	/// matching copy, and runs activation on the new root when it is active.
	/// </summary>
	public class Object
	{
		private string m_name = "";
		internal bool m_destroyed;

		/// <summary>A component's name is its GameObject's name, as in Unity.</summary>
		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null && c.m_gameObject != null) return c.m_gameObject.name;
				return m_name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.m_gameObject != null) c.m_gameObject.name = value;
				else m_name = value;
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		/// <summary>Takes effect at the end of the current frame (Host.Frame).</summary>
		public static void Destroy(Object obj)
		{
			Host.QueueDestroy(obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		private static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.m_gameObject;
			if (go == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> clones = new List<Component>();
			GameObject root = CloneObject(go, null, map, clones);
			root.name = go.name + "(Clone)";
			if (place)
			{
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			else
			{
				root.transform.localPosition = go.transform.position;
				root.transform.localRotation = go.transform.rotation;
			}
			foreach (Component c in clones)
			{
				RemapFields(c, map);
			}
			// Awake / OnEnable on the clone's active objects, parents first.
			if (root.activeSelf) GameObject.Activate(root, true);
			if (comp != null) return (Object)map[comp];
			return root;
		}

		private static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> clones)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.m_activeSelf = src.m_activeSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			Transform t = dst.transform;
			t.m_localPosition = src.transform.m_localPosition;
			t.m_localRotation = src.transform.m_localRotation;
			t.m_localScale = src.transform.m_localScale;
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			map[src] = dst;
			map[src.transform] = t;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				// MemberwiseClone copies every field, private unserialized ones included, and
				// nested class instances stay shared between original and copy. Unity copies only
				// serialized fields and gives serializable class values their own copies.
				Component n = (Component)c.MemberwiseClone();
				n.m_destroyed = false;
				n.m_gameObject = dst;
				n.m_awoken = false;
				n.m_started = false;
				dst.m_components.Add(n);
				map[c] = n;
				clones.Add(n);
			}
			foreach (Transform child in src.transform.m_children.ToArray())
			{
				CloneObject(child.gameObject, t, map, clones);
			}
			return dst;
		}

		/// <summary>
		/// Every field that referenced an Object inside the original hierarchy now references its clone;
		/// arrays and lists are copied (one level) so the clone does not share them with the original.
		/// </summary>
		private static void RemapFields(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly && f.FieldType.IsValueType) continue;
					object v = f.GetValue(c);
					if (v == null || v is string) continue;
					object r;
					if (v is Object)
					{
						if (map.TryGetValue(v, out r)) f.SetValue(c, r);
					}
					else if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
						{
							for (int i = 0; i < a.Length; i++)
							{
								object e = a.GetValue(i);
								if (e != null && map.TryGetValue(e, out r)) a.SetValue(r, i);
							}
						}
						f.SetValue(c, a);
					}
					else if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList src = (IList)v;
						IList dst = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in src)
						{
							dst.Add(e != null && map.TryGetValue(e, out r) ? r : e);
						}
						f.SetValue(c, dst);
					}
				}
			}
		}
	}
}
