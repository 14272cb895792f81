// Stand-in for UnityEngine.Component and Behaviour: a part of a GameObject, with lookups of its
// siblings and descendants, SendMessage to its object, and the enabled flag (enabling sends OnEnable).
// Does not: tags, GetComponentInParent, SendMessage options (no error without a receiver).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public Component GetComponent(System.Type type) { return gameObject.GetComponent(type); }

		public void SendMessage(string methodName) { EngineHost.SendMessage(gameObject, methodName); }

		public void SendMessage(string methodName, object value) { EngineHost.SendMessage(gameObject, methodName, value); }

		// Components of active objects in this object's subtree, depth first (as the engine's default).
		public T[] GetComponentsInChildren<T>()
		{
			var result = new List<T>();
			if (gameObject.activeInHierarchy)
			{
				Collect(transform, result);
			}
			return result.ToArray();
		}

		static void Collect<T>(Transform t, List<T> result)
		{
			foreach (Component c in t.gameObject.components)
			{
				if (c is T x)
				{
					result.Add(x);
				}
			}
			foreach (Transform child in t.children)
			{
				if (child.gameObject.activeSelf)
				{
					Collect(child, result);
				}
			}
		}

		// Engine state a clone must not inherit from its original.
		internal virtual void ResetForClone(GameObject owner)
		{
			gameObject = owner;
			destroyPending = false;
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				if (value && this is MonoBehaviour b && b.awakeSent && !gameObject.isAsset && gameObject.activeInHierarchy)
				{
					EngineHost.Send(b, "OnEnable");
				}
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}
}
