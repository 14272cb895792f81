// Stand-in for UnityEngine.Resources and ResourceRequest: assets read from the Resources folder next to
// the program. <path>.json is a ScriptableObject or engine asset ({"class": ..., fields}) or a prefab
// ({"class": "GameObject", name, layer, active, position, rotation, scale, components, children});
// <path>.bytes/.txt is a TextAsset. "@path" refers to another asset, "#child/child:Type" to a part of the
// same prefab. Paths match without regard to case, as in the engine. Loaded assets are cached until
// UnloadAsset or EngineHost.Reset. Prefab objects are assets: no messages until instantiated.
// Does not: asset bundles, real asynchronous loading (LoadAsync is done at once), dictionaries in data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Every load goes through LoadAsset, which checks the path cache, finds the file without
	/// regard to case and either wraps raw bytes or builds objects from JSON by reflection. Fill
	/// and Convert recurse through fields, and "@" references call LoadAsset again. An asset is
	/// cached before its fields are filled, so a reference back to it finds the same object.
	/// </summary>
	public class ResourceRequest : YieldInstruction
	{
		public bool isDone { get { return true; } }

		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly string[] extensions = { ".json", ".bytes", ".txt" };
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			return LoadAsset(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)As(LoadAsset(path), typeof(T));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var result = new List<T>();
			// The path must name a folder: a path naming one asset file gives an empty array here,
			// whereas Unity returns that asset.
			string dir = Find(Root, path.Trim('/').Split('/'), true);
			if (dir != null)
			{
				var files = new List<string>();
				foreach (string f in Directory.GetFiles(dir))
				{
					if (Array.IndexOf(extensions, Path.GetExtension(f).ToLowerInvariant()) >= 0)
					{
						files.Add(Path.GetFileName(f));
					}
				}
				files.Sort(StringComparer.Ordinal);
				foreach (string f in files)
				{
					T asset = (T)As(LoadAsset(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f)), typeof(T));
					if (asset != null)
					{
						result.Add(asset);
					}
				}
			}
			return result.ToArray();
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest { asset = Load<T>(path) };
		}

		/// <summary>
		/// Only the cache entries holding this object are dropped, so a later Load builds a new
		/// one; GameObjects and components are accepted here, while Unity refuses them in
		/// UnloadAsset.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var e in new List<KeyValuePair<string, Object>>(cache))
			{
				if (ReferenceEquals(e.Value, assetToUnload))
				{
					cache.Remove(e.Key);
				}
			}
		}

		internal static void Clear()
		{
			cache.Clear();
		}

		// The asset as the requested type: itself, the component of that type on a prefab, or null.
		static Object As(Object asset, Type type)
		{
			if (asset == null || type.IsInstanceOfType(asset))
			{
				return asset;
			}
			var go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

		// The entry of a folder named like the path (any case), or null.
		static string Find(string dir, string[] parts, bool lastIsFolder)
		{
			for (int i = 0; i < parts.Length && dir != null; i++)
			{
				bool folder = lastIsFolder || i < parts.Length - 1;
				string exact = Path.Combine(dir, parts[i]);
				if (folder ? Directory.Exists(exact) : File.Exists(exact))
				{
					dir = exact;
					continue;
				}
				string found = null;
				if (Directory.Exists(dir))
				{
					foreach (string e in folder ? Directory.GetDirectories(dir) : Directory.GetFiles(dir))
					{
						if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase))
						{
							found = e;
							break;
						}
					}
				}
				dir = found;
			}
			return dir;
		}

		static Object LoadAsset(string path)
		{
			Object asset;
			if (cache.TryGetValue(path, out asset))
			{
				return asset;
			}
			string[] parts = path.Split('/');
			string name = parts[parts.Length - 1];
			foreach (string ext in extensions)
			{
				parts[parts.Length - 1] = name + ext;
				string file = Find(Root, parts, false);
				if (file == null)
				{
					continue;
				}
				if (ext != ".json")
				{
					asset = new TextAsset { data = File.ReadAllBytes(file), name = name };
					cache[path] = asset;
					return asset;
				}
				bool wasLoading = EngineHost.loadingAsset;
				EngineHost.loadingAsset = true;
				try
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
					{
						return Build(doc.RootElement, path, name);
					}
				}
				finally
				{
					EngineHost.loadingAsset = wasLoading;
				}
			}
			return null;
		}

		static Object Build(JsonElement json, string path, string name)
		{
			string cls = json.GetProperty("class").GetString();
			if (cls != "GameObject")
			{
				Object obj = (Object)Create(FindType(cls));
				obj.name = name;
				cache[path] = obj;
				Fill(obj, json, null);
				return obj;
			}
			var fills = new List<KeyValuePair<object, JsonElement>>();
			GameObject root = BuildObject(json, null, name, fills);
			cache[path] = root;
			foreach (var f in fills)
			{
				Fill(f.Key, f.Value, root);
			}
			return root;
		}

		static GameObject BuildObject(JsonElement json, Transform parent, string name, List<KeyValuePair<object, JsonElement>> fills)
		{
			JsonElement v;
			var go = new GameObject(json.TryGetProperty("name", out v) ? v.GetString() : name);
			Transform t = go.transform;
			if (parent != null)
			{
				t.SetParent(parent, false);
			}
			if (json.TryGetProperty("layer", out v))
			{
				go.layer = v.GetInt32();
			}
			if (json.TryGetProperty("position", out v))
			{
				t.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
			}
			if (json.TryGetProperty("rotation", out v))
			{
				t.localRotation = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
			}
			if (json.TryGetProperty("scale", out v))
			{
				t.localScale = (Vector3)Convert(v, typeof(Vector3), null);
			}
			if (json.TryGetProperty("components", out v))
			{
				var claimed = new HashSet<Component>();
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type type = FindType(c.GetProperty("class").GetString());
					// A component added before by [RequireComponent] (or the Transform) is the one listed.
					Component comp = go.components.Find(x => x.GetType() == type && !claimed.Contains(x)) ?? go.AddComponent(type);
					claimed.Add(comp);
					fills.Add(new KeyValuePair<object, JsonElement>(comp, c));
				}
			}
			if (json.TryGetProperty("children", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					BuildObject(c, go.transform, "GameObject", fills);
				}
			}
			if (json.TryGetProperty("active", out v))
			{
				go.activeSelf = v.GetBoolean();
			}
			return go;
		}

		/// <summary>
		/// Any instance field found up the base types, public or private, is set, and so is any
		/// public writable property; the engine fills only serialized fields and skips data with no
		/// matching field, but an unknown name throws here.
		/// </summary>
		static void Fill(object target, JsonElement json, GameObject prefab)
		{
			foreach (JsonProperty p in json.EnumerateObject())
			{
				if (p.Name == "class")
				{
					continue;
				}
				FieldInfo field = null;
				for (Type t = target.GetType(); field == null && t != null; t = t.BaseType)
				{
					field = t.GetField(p.Name, Members);
				}
				if (field != null)
				{
					field.SetValue(target, Convert(p.Value, field.FieldType, prefab));
					continue;
				}
				PropertyInfo prop = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (prop == null || !prop.CanWrite)
				{
					throw new InvalidDataException("No field or property '" + p.Name + "' in " + target.GetType().Name);
				}
				prop.SetValue(target, Convert(p.Value, prop.PropertyType, prefab));
			}
		}

		static object Convert(JsonElement v, Type t, GameObject prefab)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.Null:
					return t.IsValueType ? Activator.CreateInstance(t) : null;
				case JsonValueKind.True:
				case JsonValueKind.False:
					return v.GetBoolean();
				case JsonValueKind.String:
					string s = v.GetString();
					if (t.IsEnum)
					{
						return Enum.Parse(t, s);
					}
					if (!typeof(Object).IsAssignableFrom(t))
					{
						return s;
					}
					if (s.StartsWith("@"))
					{
						return As(LoadAsset(s.Substring(1)), t);
					}
					return s.StartsWith("#") && prefab != null ? Part(prefab, s.Substring(1), t) : null;
				case JsonValueKind.Number:
					if (t.IsEnum)
					{
						return Enum.ToObject(t, v.GetInt64());
					}
					if (t.IsPrimitive)
					{
						return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
					}
					// LayerMask and the like: a value the type converts from.
					return t.GetMethod("op_Implicit", new[] { typeof(int) }).Invoke(null, new object[] { v.GetInt32() });
				case JsonValueKind.Array:
					int n = v.GetArrayLength();
					if (t.IsArray)
					{
						Array a = Array.CreateInstance(t.GetElementType(), n);
						for (int i = 0; i < n; i++)
						{
							a.SetValue(Convert(v[i], t.GetElementType(), prefab), i);
						}
						return a;
					}
					if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					{
						var list = (IList)Activator.CreateInstance(t);
						foreach (JsonElement e in v.EnumerateArray())
						{
							list.Add(Convert(e, t.GetGenericArguments()[0], prefab));
						}
						return list;
					}
					// Vectors, quaternions, colours: the numbers fill the fields in order.
					object box = Activator.CreateInstance(t);
					FieldInfo[] fields = t.GetFields(Members);
					for (int i = 0; i < n; i++)
					{
						fields[i].SetValue(box, Convert(v[i], fields[i].FieldType, prefab));
					}
					return box;
				default:
					object o = Create(t);
					Fill(o, v, prefab);
					return o;
			}
		}

		// "child/grandchild" or "child:Type" inside a prefab, as the requested type.
		static Object Part(GameObject root, string path, Type t)
		{
			string[] split = path.Split(':');
			Transform at = root.transform;
			foreach (string name in split[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				at = at.children.Find(c => c.gameObject.name == name);
				if (at == null)
				{
					return null;
				}
			}
			Object found = split.Length > 1 ? at.gameObject.GetComponent(FindType(split[1])) : at.gameObject;
			return As(found, t);
		}

		static object Create(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		// An engine or game Object type by its simple name, from every loaded assembly.
		static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try
				{
					all = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					all = e.Types;
				}
				foreach (Type t in all)
				{
					if (t != null && t.Name == name && typeof(Object).IsAssignableFrom(t))
					{
						types[name] = t;
						return t;
					}
				}
			}
			throw new InvalidDataException("Unknown asset class " + name);
		}
	}
}
