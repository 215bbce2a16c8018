// Stand-in for Unity's Resources and TextAsset. Resources.Load reads Resources/<path>.json: a view
// (an object with "components") becomes an inactive template GameObject, anything else a TextAsset.
// View format: {"name", "active", "components": {type: {field: value}}, "children": [...]}; a value
// "#Child/Path" or "#Child/Path:Type" is an object inside the view, "@Other/Path" another resource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string content;

		public TextAsset(string text) {
			content = text;
		}

		public string text { get { return content; } }
		/// <summary>
		/// The bytes here are the text re-encoded as UTF-8, not the file's raw bytes as Unity gives
		/// them, so a byte-order mark or another encoding is lost.
		/// </summary>
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>Returns null when Resources/ holds nothing under the path.</summary>
		public static Object Load(string path) {
			Object found;
			if (loaded.TryGetValue(path, out found)) return found;
			string file = Path.Combine(Host.ResourcesPath, path + ".json");
			if (!File.Exists(file)) file = Path.Combine(Host.ResourcesPath, path + ".txt");
			if (!File.Exists(file)) return null;
			string text = File.ReadAllText(file);
			found = new TextAsset(text);
			if (file.EndsWith(".json")) {
				using (JsonDocument doc = JsonDocument.Parse(text)) {
					JsonElement root = doc.RootElement;
					if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("components", out _))
						found = BuildView(root);
				}
			}
			found.name = Path.GetFileName(path);
			loaded[path] = found;
			return found;
		}

		public static AsyncOperation UnloadUnusedAssets() {
			// Nothing is unloaded here, and the operation is already done when it is returned,
			// whereas Unity frees unreferenced assets over the following frames.
			return new AsyncOperation { isDone = true };
		}

		static GameObject BuildView(JsonElement root) {
			List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
			GameObject go;
			Host.buildingAsset = true;
			try {
				go = BuildObject(root, null, fields);
			} finally {
				Host.buildingAsset = false;
			}
			Func<string, Type, object> resolve = (reference, type) => Resolve(go, reference, type);
			foreach (KeyValuePair<Component, JsonElement> f in fields)
				foreach (JsonProperty p in f.Value.EnumerateObject())
					Fields.Set(f.Key, p.Name, p.Value, resolve);
			return go;
		}

		static GameObject BuildObject(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fields) {
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
			if (parent != null) go.transform.SetParent(parent, false);
			if (e.TryGetProperty("active", out v)) go.SetActiveFlag(v.GetBoolean());
			if (e.TryGetProperty("components", out v)) {
				foreach (JsonProperty p in v.EnumerateObject()) {
					Type type = Fields.FindType(p.Name);
					if (type == null) throw new InvalidDataException("No component type " + p.Name);
					fields.Add(new KeyValuePair<Component, JsonElement>(go.AddComponent(type), p.Value));
				}
			}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) BuildObject(child, go.transform, fields);
			return go;
		}

		static object Resolve(GameObject view, string reference, Type type) {
			Object target;
			if (reference.StartsWith("@")) {
				target = Load(reference.Substring(1));
			} else {
				string path = reference.Substring(1);
				string component = null;
				int colon = path.IndexOf(':');
				if (colon >= 0) {
					component = path.Substring(colon + 1);
					path = path.Substring(0, colon);
				}
				Transform t = path.Length == 0 ? view.transform : view.transform.Find(path);
				if (t == null) throw new InvalidDataException("No object " + reference + " in view " + view.name);
				target = component == null ? (Object)t.gameObject : t.gameObject.GetComponent(component);
			}
			GameObject go = target as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return target;
		}
	}

	/// <summary>Serialized fields: set from view JSON, and copied by Instantiate.</summary>
	internal static class Fields
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static Type FindType(string name) {
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
			}
			types[name] = found;
			return found;
		}

		static bool Serialized(FieldInfo f) {
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type) {
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) yield return f;
		}

		static FieldInfo FindField(Type type, string name) {
			foreach (FieldInfo f in SerializedFields(type))
				if (f.Name == name) return f;
			return null;
		}

		/// <summary>Sets a serialized field from a JSON value.</summary>
		internal static void Set(object target, string name, JsonElement value, Func<string, Type, object> resolve) {
			FieldInfo f = FindField(target.GetType(), name);
			if (f == null) throw new InvalidDataException(target.GetType().Name + " has no serialized field " + name);
			f.SetValue(target, Convert(value, f.FieldType, resolve));
		}

		static float[] Numbers(JsonElement e) {
			List<float> list = new List<float>();
			foreach (JsonElement n in e.EnumerateArray()) list.Add(n.GetSingle());
			return list.ToArray();
		}

		static object Convert(JsonElement e, Type t, Func<string, Type, object> resolve) {
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(int)) return e.GetInt32();
			if (t == typeof(float)) return e.GetSingle();
			if (t == typeof(double)) return e.GetDouble();
			if (t == typeof(long)) return e.GetInt64();
			if (t == typeof(bool)) return e.GetBoolean();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
			if (t == typeof(Vector2)) { float[] n = Numbers(e); return new Vector2(n[0], n[1]); }
			if (t == typeof(Vector3)) { float[] n = Numbers(e); return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f); }
			if (t == typeof(Color)) { float[] n = Numbers(e); return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f); }
			if (typeof(Object).IsAssignableFrom(t) || t == typeof(object)) {
				string s = e.GetString();
				if (s.StartsWith("#") || s.StartsWith("@")) return resolve(s, t);
				if (t == typeof(object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
					throw new InvalidDataException("Not a reference: " + s);
				// Art (sprites, clips, sounds) is a blank placeholder named by the value.
				Object art = (Object)Activator.CreateInstance(t, true);
				art.name = s;
				return art;
			}
			if (t.IsArray) {
				Type element = t.GetElementType();
				Array array = Array.CreateInstance(element, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray()) array.SetValue(Convert(item, element, resolve), i++);
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0], resolve));
				return list;
			}
			object value = Activator.CreateInstance(t, true);
			foreach (JsonProperty p in e.EnumerateObject()) Set(value, p.Name, p.Value, resolve);
			return value;
		}

		/// <summary>Copies the serialized fields; references into the copied tree are remapped.</summary>
		internal static void Copy(Component src, Component dst, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; ++i) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			// A field holding an instance of a plain class is shared by reference with the copy,
			// unlike Unity's Instantiate, which gives the clone its own instance of a serializable
			// class.
			return value;
		}
	}
}
