// Stand-in for UnityEngine.Object: names, identity equality, "fake null" for destroyed objects,
// Instantiate (whole-hierarchy clone with references re-pointed), deferred Destroy, DontDestroyOnLoad,
// FindObjectsOfType (components only).
// Does not: copy only serialized fields (clones are member-wise copies), Destroy with a delay, hide flags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;
		internal bool destroyPending;

		public virtual string name { get { return _name; } set { _name = value; } }

		// Called on every clone after Instantiate re-pointed its references.
		internal virtual void OnCloned() { }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null)
			{
				return IsNull(b);
			}
			return (object)b == null ? IsNull(a) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>
		/// Compares references only, so a destroyed object is not Equal to null here, while the
		/// engine's Equals follows the same fake-null rule as ==.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Gives the short type name, as in "Cube (GameObject)", where the engine writes the
		/// namespace-qualified type name.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null, default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		// Active scene components of the type (creation order).
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var result = new List<T>();
			foreach (Component c in EngineHost.components)
			{
				if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy)
				{
					result.Add(t);
				}
			}
			return result.ToArray();
		}

		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyPending)
			{
				return;
			}
			obj.destroyPending = true;
			EngineHost.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null)
			{
				// A child object marks its root here, while the engine only keeps root objects and
				// logs a warning for any other.
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		// --- cloning ---

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly Dictionary<Type, FieldInfo[]> remapFields = new Dictionary<Type, FieldInfo[]>();

		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.destroyPending = false;
				copy.name = original.name + "(Clone)";
				map[original] = copy;
				Remap(copy, map);
				copy.OnCloned();
				return copy;
			}

			var gameObjects = new List<GameObject>();
			GameObject root = CloneTree(sourceGo, null, map, gameObjects);
			root.name = sourceGo.name + "(Clone)";
			foreach (GameObject go in gameObjects)
			{
				foreach (Component c in go.components)
				{
					Remap(c, map);
				}
			}
			foreach (GameObject go in gameObjects)
			{
				go.OnCloned();
				foreach (Component c in go.components)
				{
					c.OnCloned();
				}
			}
			root.transform.SetWorldPose(position ?? sourceGo.transform.position, position.HasValue ? rotation : sourceGo.transform.rotation);
			if (!EngineHost.loadingAsset)
			{
				foreach (GameObject go in gameObjects)
				{
					EngineHost.Register(go);
				}
				root.ActiveChanged(root.activeInHierarchy);
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> all)
		{
			var go = new GameObject(source.name, false);
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			all.Add(go);
			foreach (Component c in source.components)
			{
				var copy = (Component)c.MemberwiseClone();
				copy.ResetForClone(go);
				map[c] = copy;
				go.components.Add(copy);
				if (copy is Transform t)
				{
					go.transform = t;
					t.children = new List<Transform>();
					t.parentTransform = parent;
					if (parent != null)
					{
						parent.children.Add(t);
					}
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, go.transform, map, all);
			}
			return go;
		}

		// Re-points the fields of a clone that refer into the cloned hierarchy; arrays, lists and
		// serializable plain objects are copied so the clone does not share them with the original.
		static void Remap(object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in FieldsToRemap(target.GetType()))
			{
				f.SetValue(target, RemapValue(f.GetValue(target), map));
			}
		}

		static object RemapValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum)
			{
				return v;
			}
			object mapped;
			if (map.TryGetValue(v, out mapped))
			{
				return mapped;
			}
			if (v is Object)
			{
				return v;
			}
			Type t = v.GetType();
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				map[v] = copy;
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(RemapValue(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t, v);
				map[v] = copy;
				for (int i = 0; i < copy.Count; i++)
				{
					copy[i] = RemapValue(copy[i], map);
				}
				return copy;
			}
			if (IsUserType(t))
			{
				object copy = t.IsValueType ? v : memberwiseClone.Invoke(v, null);
				if (!t.IsValueType)
				{
					map[v] = copy;
				}
				Remap(copy, map);
				return copy;
			}
			return v;
		}

		static bool IsUserType(Type t)
		{
			return (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false)) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Namespace != "UnityEngine" && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static FieldInfo[] FieldsToRemap(Type type)
		{
			FieldInfo[] result;
			if (remapFields.TryGetValue(type, out result))
			{
				return result;
			}
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (!(ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || typeof(Delegate).IsAssignableFrom(ft) || (ft.IsValueType && !IsUserType(ft))))
					{
						list.Add(f);
					}
				}
			}
			result = list.ToArray();
			remapFields[type] = result;
			return result;
		}
	}
}
