// The stand-in's own host entry (not part of Unity's API): runs frames, sends the engine's messages by
// reflection, keeps the scene's objects, running coroutines and pending destroys, and resets everything
// for tests. Messages go to the most-derived declaration of any access; exceptions they throw are logged
// and the frame goes on, as in the engine. Does not: fixed-rate physics steps, script execution order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static bool loadingAsset;
		internal static int frame;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale for the game).</summary>
		public static void Step(float deltaTime)
		{
			frame++;
			Time.Advance(deltaTime);
			FlushDestroys();
			Input.BeginFrame();
			for (int i = 0; i < components.Count; i++)
			{
				if (components[i] is MonoBehaviour b && !b.startSent && b.awakeSent && !b.destroyed && !b.destroyPending && !b.gameObject.destroyPending && b.isActiveAndEnabled)
				{
					b.startSent = true;
					Send(b, "Start");
				}
			}
			Physics.Step(Time.deltaTime);
			SendAll("Update");
			RunCoroutines(false);
			Animator.StepAll(Time.deltaTime);
			SendAll("LateUpdate");
			RunCoroutines(true);
			FlushDestroys();
			components.RemoveAll(c => c.destroyed);
			gameObjects.RemoveAll(g => g.destroyed);
		}

		/// <summary>Destroys every object, resets time, Resources and PlayerPrefs (a fresh program).</summary>
		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			FlushDestroys();
			gameObjects.Clear();
			components.Clear();
			coroutines.Clear();
			frame = 0;
			Time.Reset();
			Input.Reset();
			AudioListener.volume = 1f;
			Resources.Clear();
			PlayerPrefs.Clear();
			Application.loadedLevelName = "";
		}

		/// <summary>Sends OnApplicationPause(paused), as when the app goes to the background or returns.</summary>
		public static void Pause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
		}

		/// <summary>Sends OnApplicationQuit.</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
		}

		/// <summary>Feeds the pointer (screen position, button 0 held) that Input reports from the next frame.</summary>
		public static void SetPointer(Vector2 screenPosition, bool down)
		{
			Input.SetPointer(screenPosition, down);
		}

		// Components of type T on live, active scene objects, in creation order.
		internal static List<T> Live<T>() where T : Component
		{
			var result = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy)
				{
					result.Add(t);
				}
			}
			return result;
		}

		// Calls the method on every enabled MonoBehaviour of go whose declaration takes these arguments.
		internal static void SendMessage(GameObject go, string method, params object[] args)
		{
			args = args ?? new object[] { null };
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && b.enabled && !b.destroyed)
				{
					Send(b, method, args);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			gameObjects.Add(go);
			components.AddRange(go.components);
		}

		static void SendAll(string message)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour b && b.startSent && !b.destroyed && b.isActiveAndEnabled)
				{
					Send(b, message);
				}
			}
		}

		static void Broadcast(string message, params object[] args)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour b && b.awakeSent && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					Send(b, message, args);
				}
			}
		}

		internal static void Send(MonoBehaviour target, string message, params object[] args)
		{
			MethodInfo m = Find(target.GetType(), message, args);
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(target, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		// The most-derived declaration of the method, of any access, taking the given arguments.
		static MethodInfo Find(Type type, string name, object[] args)
		{
			MethodInfo found;
			var key = (type, name, args.Length);
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && Accepts(m.GetParameters(), args))
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		static bool Accepts(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length)
			{
				return false;
			}
			for (int i = 0; i < ps.Length; i++)
			{
				if (args[i] != null ? !ps[i].ParameterType.IsInstanceOfType(args[i]) : ps[i].ParameterType.IsValueType)
				{
					return false;
				}
			}
			return true;
		}

		internal static void LogException(Exception e)
		{
			Console.WriteLine("Exception: " + e);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy))
				{
					c.done = true;
				}
				if (!c.done && c.Ready(endOfFrame))
				{
					c.Resume();
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
				{
					DestroyNow(o);
				}
			}
		}

		// Destroys an object now: a GameObject with its children and components, sending OnDestroy.
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			var go = o as GameObject;
			if (go == null)
			{
				var c = o as Component;
				if (c != null && !(c is Transform))
				{
					c.gameObject.components.Remove(c);
					DestroyComponent(c);
				}
				else if (c == null)
				{
					o.destroyed = true;
				}
				return;
			}
			Transform p = go.transform.parent;
			if (p != null)
			{
				p.children.Remove(go.transform);
				go.transform.parentTransform = null;
			}
			DestroyTree(go);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				DestroyComponent(c);
			}
			go.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
		}

		static void DestroyComponent(Component c)
		{
			var b = c as MonoBehaviour;
			if (b != null)
			{
				b.StopAllCoroutines();
				if (b.awakeSent)
				{
					Send(b, "OnDestroy");
				}
			}
			c.destroyed = true;
		}
	}
}
