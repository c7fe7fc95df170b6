// Stand-in for UnityEngine's Resources and TextAsset (no Unity here): loads plain files under Host.ResourcesPath
// (<path>.prefab / .asset JSON, .txt / .bytes text, and blank placeholders listed in placeholders.txt files).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Where Unity reads built assets, this reads loose files under Host.ResourcesPath, indexing
	/// them once on the first Load until ClearCache. A prefab or data asset is built from JSON by
	/// reflection, a text asset from the raw bytes of a .txt or .bytes file, and an asset with no
	/// file from a line of a placeholders.txt listing. Each result is cached per file or
	/// placeholder path, so repeated loads give the same object. SetMember and ConvertValue are
	/// public here, though Unity's Resources has no such members.
	/// </summary>
	public class TextAsset : Object
	{
		private byte[] m_bytes = new byte[0];

		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public byte[] bytes { get { return m_bytes; } }

		/// <summary>The bytes as UTF-8 (a byte-order mark is dropped).</summary>
		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
	}

	public static class Resources
	{
		private static readonly string[] s_extensions = { ".prefab", ".asset", ".txt", ".bytes" };
		private static readonly JsonDocumentOptions s_jsonOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		private static Dictionary<string, List<string>> s_files;
		private static Dictionary<string, Placeholder> s_placeholders;

		private class Placeholder
		{
			public string typeName;
			public string listing;
			public List<KeyValuePair<string, string>> members = new List<KeyValuePair<string, string>>();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>The asset at path (relative to Resources, no extension) of that type; null when absent. Same path, same object.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
			BuildIndex();
			string key = path.Replace('\\', '/').Trim().TrimStart('/');
			List<string> files;
			if (s_files.TryGetValue(key, out files))
			{
				foreach (string ext in s_extensions)
				{
					foreach (string file in files)
					{
						if (!file.EndsWith(ext, StringComparison.OrdinalIgnoreCase)) continue;
						Object o = LoadFile(file, ext);
						if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
					}
				}
			}
			Placeholder ph;
			if (s_placeholders.TryGetValue(key, out ph))
			{
				Object o = LoadPlaceholder(key, ph);
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		/// <summary>Forgets the asset, so the next Load of its path reads it again.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			// Only cache entries are dropped, so the old object stays usable and a later Load
			// builds a new one. Any object is accepted, whereas Unity refuses GameObjects and
			// components here.
			List<string> keys = new List<string>();
			foreach (KeyValuePair<string, Object> e in s_cache)
			{
				if (ReferenceEquals(e.Value, assetToUnload)) keys.Add(e.Key);
			}
			foreach (string k in keys) s_cache.Remove(k);
		}

		/// <summary>Nothing to free here; returns a finished operation.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		internal static void ClearCache()
		{
			s_cache.Clear();
			s_files = null;
			s_placeholders = null;
		}

		// ---- index of the files and placeholder listings ----

		private static void BuildIndex()
		{
			if (s_files != null) return;
			s_files = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
			s_placeholders = new Dictionary<string, Placeholder>(StringComparer.OrdinalIgnoreCase);
			string root = Host.ResourcesPath;
			if (root == null || !Directory.Exists(root)) return;
			foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
				if (Path.GetFileName(file) == "placeholders.txt")
				{
					ReadListing(file, rel.Substring(0, rel.Length - "placeholders.txt".Length));
					continue;
				}
				string ext = Path.GetExtension(file);
				if (Array.IndexOf(s_extensions, ext.ToLowerInvariant()) < 0) continue;
				string key = rel.Substring(0, rel.Length - ext.Length);
				List<string> list;
				if (!s_files.TryGetValue(key, out list))
				{
					list = new List<string>();
					s_files[key] = list;
				}
				list.Add(file);
			}
		}

		/// <summary>Lines "relative/path<TAB>TypeName key=value ..." ('#' comments); paths are relative to the listing's folder.</summary>
		private static void ReadListing(string file, string folder)
		{
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int cut = line.IndexOf('\t');
				if (cut < 0) cut = line.IndexOf(' ');
				if (cut < 0) continue;
				List<string> tokens = Tokens(line.Substring(cut + 1));
				if (tokens.Count == 0) continue;
				Placeholder ph = new Placeholder();
				ph.listing = file;
				ph.typeName = tokens[0];
				for (int i = 1; i < tokens.Count; i++)
				{
					int eq = tokens[i].IndexOf('=');
					if (eq > 0) ph.members.Add(new KeyValuePair<string, string>(tokens[i].Substring(0, eq), tokens[i].Substring(eq + 1)));
				}
				s_placeholders[folder + line.Substring(0, cut).Trim().Trim('/')] = ph;
			}
		}

		/// <summary>Splits on white space outside quotes and brackets, so values may be JSON with spaces.</summary>
		private static List<string> Tokens(string s)
		{
			List<string> list = new List<string>();
			StringBuilder cur = new StringBuilder();
			int depth = 0;
			bool quoted = false;
			foreach (char ch in s)
			{
				if (ch == '"') quoted = !quoted;
				else if (!quoted && (ch == '[' || ch == '{')) depth++;
				else if (!quoted && (ch == ']' || ch == '}')) depth--;
				if (char.IsWhiteSpace(ch) && !quoted && depth <= 0)
				{
					if (cur.Length > 0) list.Add(cur.ToString());
					cur.Clear();
				}
				else cur.Append(ch);
			}
			if (cur.Length > 0) list.Add(cur.ToString());
			return list;
		}

		// ---- building assets ----

		private static Object LoadFile(string file, string ext)
		{
			Object o;
			if (s_cache.TryGetValue(file, out o) && o != null) return o;
			o = null;
			string name = Path.GetFileNameWithoutExtension(file);
			try
			{
				if (ext == ".txt" || ext == ".bytes")
				{
					o = new TextAsset(File.ReadAllBytes(file));
					o.name = name;
				}
				else
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), s_jsonOptions))
					{
						o = ext == ".prefab" ? BuildPrefab(doc.RootElement, name, null) : BuildAsset(doc.RootElement, name, file);
					}
				}
			}
			catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
			{
				Debug.LogError("Resources: can't read " + file + ": " + e.Message);
			}
			s_cache[file] = o;
			return o;
		}

		/// <summary>A prefab asset: {"name", "active", "layer", "tag", "position", "rotation" (euler), "scale", "components", "children"}.</summary>
		private static GameObject BuildPrefab(JsonElement e, string name, Transform parent)
		{
			JsonElement v;
			if (e.TryGetProperty("name", out v) && v.ValueKind == JsonValueKind.String) name = v.GetString();
			GameObject go = new GameObject(name, true);
			Transform t = go.transform;
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			if (e.TryGetProperty("active", out v)) go.m_activeSelf = (bool)ConvertValue(v, typeof(bool));
			if (e.TryGetProperty("layer", out v)) go.layer = (int)ConvertValue(v, typeof(int));
			if (e.TryGetProperty("tag", out v)) go.tag = (string)ConvertValue(v, typeof(string));
			if (e.TryGetProperty("position", out v)) t.m_localPosition = (Vector3)ConvertValue(v, typeof(Vector3));
			if (e.TryGetProperty("rotation", out v)) t.m_localRotation = (Quaternion)ConvertValue(v, typeof(Quaternion));
			if (e.TryGetProperty("scale", out v)) t.m_localScale = (Vector3)ConvertValue(v, typeof(Vector3));
			if (e.TryGetProperty("components", out v) && v.ValueKind == JsonValueKind.Array)
			{
				// A listed type reuses a component of exactly that type that was added for a RequireComponent.
				List<Component> listed = new List<Component>();
				foreach (JsonElement ce in v.EnumerateArray())
				{
					JsonElement tv;
					string typeName = ce.TryGetProperty("type", out tv) ? tv.GetString() : null;
					Type type = Host.FindType(typeName, typeof(Component));
					if (type == null)
					{
						Debug.LogError("Resources: unknown component type '" + typeName + "' in prefab " + name);
						continue;
					}
					Component c = null;
					foreach (Component old in go.m_components)
					{
						if (old.GetType() == type && !listed.Contains(old))
						{
							c = old;
							break;
						}
					}
					if (c == null) c = go.AddComponent(type);
					if (c == null) continue;
					listed.Add(c);
					foreach (JsonProperty p in ce.EnumerateObject())
					{
						if (p.Name != "type") SetMember(c, p.Name, p.Value);
					}
				}
			}
			if (e.TryGetProperty("children", out v) && v.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement ch in v.EnumerateArray()) BuildPrefab(ch, "GameObject", t);
			}
			return go;
		}

		/// <summary>A data asset: {"type":"ClassName", ...members...}; a ScriptableObject then gets Awake and OnEnable.</summary>
		private static Object BuildAsset(JsonElement e, string name, string file)
		{
			JsonElement tv;
			string typeName = e.TryGetProperty("type", out tv) ? tv.GetString() : null;
			Object o = NewAsset(typeName, name);
			if (o == null)
			{
				Debug.LogError("Resources: unknown asset type '" + typeName + "' in " + file);
				return null;
			}
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name != "type") SetMember(o, p.Name, p.Value);
			}
			if (o is ScriptableObject)
			{
				Messages.Send(o, "Awake");
				Messages.Send(o, "OnEnable");
			}
			return o;
		}

		/// <summary>A plain Object asset of that class (not a GameObject or component), named.</summary>
		private static Object NewAsset(string typeName, string name)
		{
			Type t = Host.FindType(typeName, typeof(Object));
			if (t == null || t.IsAbstract || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) return null;
			Object o;
			try
			{
				o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.Create(t) : (Object)Activator.CreateInstance(t, true);
			}
			catch (Exception e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			if (o != null) o.name = name;
			return o;
		}

		/// <summary>A component type gives a GameObject prefab holding it; another Object type gives that asset.</summary>
		private static Object LoadPlaceholder(string key, Placeholder ph)
		{
			string cacheKey = "placeholder:" + key.ToLowerInvariant();
			Object o;
			if (s_cache.TryGetValue(cacheKey, out o) && o != null) return o;
			string name = key.Substring(key.LastIndexOf('/') + 1);
			Type t = Host.FindType(ph.typeName, typeof(Object));
			object target = null;
			if (t == typeof(GameObject))
			{
				o = new GameObject(name, true);
				target = o;
			}
			else if (t != null && typeof(Component).IsAssignableFrom(t))
			{
				GameObject go = new GameObject(name, true);
				target = t == typeof(Transform) ? go.transform : go.AddComponent(t);
				o = go;
			}
			else
			{
				o = NewAsset(ph.typeName, name);
				target = o;
			}
			if (o == null || target == null)
			{
				Debug.LogError("Resources: unknown placeholder type '" + ph.typeName + "' for " + key + " in " + ph.listing);
				return null;
			}
			foreach (KeyValuePair<string, string> m in ph.members) SetMember(target, m.Key, m.Value);
			if (o is ScriptableObject)
			{
				Messages.Send(o, "Awake");
				Messages.Send(o, "OnEnable");
			}
			s_cache[cacheKey] = o;
			return o;
		}

		// ---- member values (shared by prefabs, assets and placeholders) ----

		/// <summary>Sets the field or property of that name from a JSON value; false (and a warning) when it can't.</summary>
		public static bool SetMember(object target, string name, JsonElement value)
		{
			JsonElement copy = value.Clone();
			return SetMember(target, name, type => ConvertValue(copy, type));
		}

		/// <summary>Sets the field or property of that name from text (a placeholder's key=value).</summary>
		public static bool SetMember(object target, string name, string value)
		{
			return SetMember(target, name, type => ConvertValue(value, type));
		}

		private static bool SetMember(object target, string name, Func<Type, object> convert)
		{
			const BindingFlags pub = BindingFlags.Instance | BindingFlags.Public;
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			Type type = target.GetType();
			try
			{
				PropertyInfo p = type.GetProperty(name, pub);
				if (p != null && p.GetIndexParameters().Length == 0)
				{
					MethodInfo set = p.GetSetMethod(true);
					if (set != null)
					{
						p.SetValue(target, convert(p.PropertyType));
						return true;
					}
				}
				FieldInfo f = type.GetField(name, pub);
				for (Type k = type; f == null && k != null; k = k.BaseType)
				{
					f = k.GetField("<" + name + ">k__BackingField", any) ?? k.GetField(name, any) ?? k.GetField("m_" + name, any);
				}
				if (f != null)
				{
					f.SetValue(target, convert(f.FieldType));
					return true;
				}
				Debug.LogWarning("Resources: " + type.Name + " has no member '" + name + "'");
			}
			catch (Exception e)
			{
				Debug.LogWarning("Resources: can't set " + type.Name + "." + name + ": " + (e.InnerException ?? e).Message);
			}
			return false;
		}

		/// <summary>A JSON value as the given type (numbers, bools, strings, enums by name, vectors/colours from arrays, arrays, lists, objects, asset paths).</summary>
		public static object ConvertValue(JsonElement v, Type type)
		{
			Type under = Nullable.GetUnderlyingType(type);
			if (under != null) type = under;
			switch (v.ValueKind)
			{
				case JsonValueKind.Null:
				case JsonValueKind.Undefined:
					return type.IsValueType ? Activator.CreateInstance(type) : null;
				case JsonValueKind.String:
					return ConvertValue(v.GetString(), type);
				case JsonValueKind.True:
				case JsonValueKind.False:
					if (type == typeof(bool) || type == typeof(object)) return v.GetBoolean();
					return ConvertValue(v.GetBoolean() ? "1" : "0", type);
				case JsonValueKind.Number:
					if (type == typeof(object)) return v.GetDouble();
					if (type.IsEnum) return Enum.ToObject(type, v.GetInt64());
					if (type == typeof(bool)) return v.GetDouble() != 0;
					if (type == typeof(string)) return v.GetRawText();
					long l;
					if (type != typeof(float) && type != typeof(double) && type != typeof(decimal) && v.TryGetInt64(out l)) return Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
					return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
				case JsonValueKind.Array:
					if (IsVectorType(type))
					{
						List<float> fs = new List<float>();
						foreach (JsonElement x in v.EnumerateArray()) fs.Add((float)x.GetDouble());
						return MakeVector(fs, type);
					}
					Type elem = ElementType(type);
					if (elem == null) throw new FormatException("an array can't become a " + type.Name);
					List<object> items = new List<object>();
					foreach (JsonElement x in v.EnumerateArray()) items.Add(ConvertValue(x, elem));
					return MakeCollection(items, type, elem);
				case JsonValueKind.Object:
					object o = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
					foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value);
					return o;
			}
			throw new FormatException("can't convert " + v.ValueKind);
		}

		/// <summary>Text as the given type: "1,2,3" for vectors/arrays/lists, enum names, an asset path for Object types; JSON text when it starts with [, { or ".</summary>
		public static object ConvertValue(string s, Type type)
		{
			Type under = Nullable.GetUnderlyingType(type);
			if (under != null) type = under;
			if (type == typeof(string) || type == typeof(object)) return s;
			if (s == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			string t = s.Trim();
			if (t.StartsWith("[") || t.StartsWith("{") || t.StartsWith("\""))
			{
				using (JsonDocument doc = JsonDocument.Parse(t, s_jsonOptions))
				{
					if (doc.RootElement.ValueKind != JsonValueKind.String) return ConvertValue(doc.RootElement, type);
					t = doc.RootElement.GetString();
				}
			}
			if (type == typeof(bool)) return t == "1" || t.Equals("true", StringComparison.OrdinalIgnoreCase);
			if (type.IsEnum) return Enum.Parse(type, t, true);
			if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(double.Parse(t, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type)) return Load(t, type);
			string[] parts = t.Split(',');
			if (IsVectorType(type))
			{
				List<float> fs = new List<float>();
				foreach (string p in parts) fs.Add(float.Parse(p.Trim(), CultureInfo.InvariantCulture));
				return MakeVector(fs, type);
			}
			Type elem = ElementType(type);
			if (elem != null)
			{
				List<object> items = new List<object>();
				if (t.Length > 0)
				{
					foreach (string p in parts) items.Add(ConvertValue(elem == typeof(string) ? p : p.Trim(), elem));
				}
				return MakeCollection(items, type, elem);
			}
			return Convert.ChangeType(t, type, CultureInfo.InvariantCulture);
		}

		private static bool IsVectorType(Type t)
		{
			return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Quaternion) || t == typeof(Rect);
		}

		/// <summary>Vector2/3/4, Color (alpha 1 when absent), Quaternion (3 numbers: euler; 4: x,y,z,w), Rect (x,y,w,h).</summary>
		private static object MakeVector(List<float> f, Type t)
		{
			int given = f.Count;
			while (f.Count < 4) f.Add(t == typeof(Color) && f.Count == 3 ? 1f : 0f);
			if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
			if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
			if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
			if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
			if (t == typeof(Rect)) return new Rect(f[0], f[1], f[2], f[3]);
			return given == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
		}

		private static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && typeof(IList).IsAssignableFrom(t)) return t.GetGenericArguments()[0];
			return null;
		}

		private static object MakeCollection(List<object> items, Type type, Type elem)
		{
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(elem, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object x in items) list.Add(x);
			return list;
		}
	}
}
