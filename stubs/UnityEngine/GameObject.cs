// Stand-in for UnityEngine.GameObject: a named holder of components with a Transform, an active flag
// (activation sends Awake/OnEnable, deactivation stops coroutines), a layer, and AddComponent that honours
// [RequireComponent], and SendMessage to its enabled scripts. Does not: tags, Find, static flags,
// SendMessage options.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds an object's components; objects made outside asset loading join the host's scene
	/// lists, while asset objects get no Awake or OnEnable.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool keepOnLoad;
		internal bool activeFlag = true;

		public Transform transform { get; internal set; }
		public int layer { get; set; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			isAsset = EngineHost.loadingAsset;
			if (withTransform)
			{
				transform = new Transform();
				transform.gameObject = this;
				components.Add(transform);
				if (!isAsset)
				{
					EngineHost.Register(this);
				}
			}
		}

		public bool activeSelf { get { return activeFlag; } internal set { activeFlag = value; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parent;
				return activeFlag && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was != activeInHierarchy)
			{
				ActiveChanged(!was);
			}
		}

		// The hierarchy under this object became active (Awake once, OnEnable) or inactive (coroutines end).
		internal void ActiveChanged(bool active)
		{
			if (isAsset || destroyed || active && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour b && !b.destroyed)
				{
					// Deactivation sends no OnDisable here, unlike Unity, which calls it on each
					// enabled script; only coroutines stop.
					if (!active)
					{
						b.StopAllCoroutines();
					}
					else if (activeInHierarchy)
					{
						b.Activate();
					}
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeFlag)
				{
					child.gameObject.ActiveChanged(active);
				}
			}
		}

		public void SendMessage(string methodName)
		{
			EngineHost.SendMessage(this, methodName);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) == null)
				{
					AddComponent(r.m_Type0);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is Transform t)
			{
				t.Replace(transform);
				components[0] = t;
				transform = t;
			}
			else
			{
				components.Add(c);
			}
			if (!isAsset)
			{
				EngineHost.components.Add(c);
				if (c is MonoBehaviour b && activeInHierarchy)
				{
					b.Activate();
				}
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}
	}
}
