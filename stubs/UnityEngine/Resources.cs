// Stand-in for UnityEngine.Resources and PlayerPrefs. Resources.Load reads Resources/<path>.json
// next to the program in the form README.md describes (tables and prefabs); art is a blank
// placeholder named after its path. PlayerPrefs live in a file in the folder PLAYERPREFS_DIR names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	/// <summary>
	/// Every clip reports a length of 1 second in this stub, unlike Unity, where length is the
	/// clip's real duration.
	/// </summary>
	public class AudioClip : Object { public float length = 1f; }
	public class Material : Object { public int renderQueue; public Color color = Color.white; }

	public static class Resources
	{
		static Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void Reset() { _cache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type type)
		{
			string key = path + ":" + type;
			Object found;
			if(_cache.TryGetValue(key, out found)) return found;
			string file = Path.Combine(Folder, path + ".json");
			if(File.Exists(file))
			{
				using(JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
					found = Read(doc.RootElement);
			}
			else if(type != null && typeof(Object).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				// A path with no file gives a blank object of the asked type, named after the
				// path, unlike Unity, which returns null when no asset is found there.
				found = (Object)Activator.CreateInstance(type, true);
				found.name = path;
			}
			if(found != null) found.name = found.name ?? Path.GetFileName(path);
			_cache[key] = found;
			return found;
		}

		/// <summary>
		/// Unloads nothing and keeps every cached asset, unlike Unity, which frees assets no longer
		/// referenced and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static Object Read(JsonElement root)
		{
			JsonElement cls;
			if(root.TryGetProperty("class", out cls))
			{
				Object table = (Object)Activator.CreateInstance(TypeNamed(cls.GetString()), true);
				Fill(table, root, null);
				return table;
			}
			Dictionary<Component, JsonElement> values = new Dictionary<Component, JsonElement>();
			GameObject go;
			Engine.makingAsset = true;
			try { go = Make(root, null, values); }
			finally { Engine.makingAsset = false; }
			foreach(KeyValuePair<Component, JsonElement> v in values) Fill(v.Key, v.Value, go);
			return go;
		}

		static GameObject Make(JsonElement e, Transform parent, Dictionary<Component, JsonElement> values)
		{
			GameObject go = new GameObject(e.GetProperty("name").GetString());
			JsonElement v;
			if(e.TryGetProperty("active", out v)) go._active = v.GetBoolean();
			if(e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if(parent != null) go.transform.parent = parent;
			go.transform.localPosition = e.TryGetProperty("position", out v) ? (Vector3)Convert(v, typeof(Vector3), null) : Vector3.zero;
			if(e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), null);
			if(e.TryGetProperty("components", out v))
				foreach(JsonElement c in v.EnumerateArray())
					values[go.AddComponent(TypeNamed(c.GetProperty("type").GetString()))] = c;
			if(e.TryGetProperty("children", out v))
				foreach(JsonElement c in v.EnumerateArray()) Make(c, go.transform, values);
			return go;
		}

		static Dictionary<string, Type> _types = new Dictionary<string, Type>();
		internal static Type TypeNamed(string name)
		{
			Type found;
			if(_types.TryGetValue(name, out found)) return found;
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach(Type t in a.GetTypes())
					if(t.Name == name && typeof(Object).IsAssignableFrom(t)) found = t;
			if(found == null) throw new Exception("No type named " + name);
			return _types[name] = found;
		}

		// Sets the fields (or properties) named in a JSON object; references are paths from root.
		static void Fill(object target, JsonElement e, GameObject root)
		{
			foreach(JsonProperty p in e.EnumerateObject())
			{
				if(p.Name == "type" || p.Name == "class") continue;
				if(p.Name == "enabled" && target is Behaviour) { ((Behaviour)target)._enabled = p.Value.GetBoolean(); continue; }
				if(p.Name == "enabled" && target is Collider) { ((Collider)target).enabled = p.Value.GetBoolean(); continue; }
				MemberInfo m = Member(target.GetType(), p.Name);
				if(m == null) throw new Exception(target.GetType().Name + " has no field " + p.Name);
				if(m is FieldInfo) ((FieldInfo)m).SetValue(target, Convert(p.Value, ((FieldInfo)m).FieldType, root));
				else ((PropertyInfo)m).SetValue(target, Convert(p.Value, ((PropertyInfo)m).PropertyType, root));
			}
		}

		static MemberInfo Member(Type type, string name)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for(Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, all);
				if(f != null) return f;
				PropertyInfo p = t.GetProperty(name, all);
				if(p != null && p.CanWrite) return p;
			}
			return null;
		}

		static object Convert(JsonElement e, Type t, GameObject root)
		{
			if(e.ValueKind == JsonValueKind.Null) return null;
			if(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				Transform at = e.GetString() == "" ? root.transform : root.transform.Find(e.GetString());
				if(at == null) throw new Exception(root.name + " has no object at " + e.GetString());
				return t == typeof(GameObject) ? (object)at.gameObject : at.GetComponent(t);
			}
			if(typeof(Object).IsAssignableFrom(t)) { Object art = (Object)Activator.CreateInstance(t, true); art.name = e.GetString(); return art; }
			if(t == typeof(EventDelegate))
			{
				Transform at = root.transform.Find(e.GetProperty("target").GetString()) ?? root.transform;
				return new EventDelegate((MonoBehaviour)at.GetComponent(e.GetProperty("component").GetString()), e.GetProperty("method").GetString());
			}
			if(t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color) || t == typeof(Quaternion))
			{
				List<float> f = new List<float>();
				foreach(JsonElement x in e.EnumerateArray()) f.Add(x.GetSingle());
				while(f.Count < 4) f.Add(t == typeof(Color) ? 1f : 0f);
				if(t == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
				if(t == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
				Vector3 v = new Vector3(f[0], f[1], f[2]);
				return t == typeof(Vector2) ? (object)(Vector2)v : v;
			}
			if(t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
			if(t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				foreach(JsonElement x in e.EnumerateArray()) list.Add(Convert(x, et, root));
				if(!t.IsArray) return list;
				Array a = Array.CreateInstance(et, list.Count);
				list.CopyTo(a, 0);
				return a;
			}
			if(t.IsClass && t != typeof(string))
			{
				object obj = Activator.CreateInstance(t, true);
				Fill(obj, e, root);
				return obj;
			}
			return JsonSerializer.Deserialize(e.GetRawText(), t);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> _prefs;

		static string Folder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
				if(string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.CurrentDirectory, "PlayerPrefs");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		static string File_ { get { return Path.Combine(Folder, "prefs.json"); } }

		internal static void Reload() { _prefs = null; }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if(_prefs == null)
					_prefs = File.Exists(File_) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(File_)) : new Dictionary<string, string>();
				return _prefs;
			}
		}
		/// <summary>
		/// Each set and each delete writes the file at once, unlike Unity, which writes prefs to
		/// disk on PlayerPrefs.Save or when the application quits.
		/// </summary>
		static void Save() { File.WriteAllText(File_, JsonSerializer.Serialize(Prefs)); }

		static string Get(string key, string kind) { string v; return Prefs.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(2) : null; }
		static void Set(string key, string kind, string value) { Prefs[key] = kind + value; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "i:"); return v == null ? defaultValue : int.Parse(v); }
		public static void SetInt(string key, int value) { Set(key, "i:", value.ToString()); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s:") ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, "s:", value); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }

		// The device's id is kept beside the prefs, so DeleteAll leaves it.
		internal static string DeviceId()
		{
			string file = Path.Combine(Folder, "device");
			if(!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
			return File.ReadAllText(file);
		}
	}
}
