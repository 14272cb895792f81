using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pooled object. The pool belongs to the prefab: CreateRecycler, GetNext and DestroyRecycler are
/// called on the prefab, Free on an instance handed out by GetNext.
/// </summary>
public class RecycleableObject : MonoBehaviour
{
	protected class Recycler
	{
		public List<RecycleableObject> all = new List<RecycleableObject> ();
		public Stack<RecycleableObject> free = new Stack<RecycleableObject> ();
	}

	protected static Dictionary<RecycleableObject, Recycler> _recyclers = new Dictionary<RecycleableObject, Recycler> ();

	protected Transform _transform;
	protected Recycler _recycler;

	protected virtual void Awake ()
	{
		_transform = transform;
	}

	/// <summary>
	/// Makes the pool with count instances waiting; a second call for the same prefab keeps the
	/// pool it has.
	/// </summary>
	public void CreateRecycler (int count)
	{
		if (_recyclers.ContainsKey (this))
			return;

		Recycler r = GetRecycler ();
		for (int i = 0; i < count; i++) {
			RecycleableObject o = CreateInstance (r);
			o.gameObject.SetActive (false);
			r.free.Push (o);
		}
	}

	/// <summary>
	/// With prewarm one instance waits in the pool; without, the first GetNext makes it.
	/// </summary>
	public void CreateRecycler (bool prewarm)
	{
		CreateRecycler (prewarm ? 1 : 0);
	}

	public void DestroyRecycler ()
	{
		Recycler r;
		if (!_recyclers.TryGetValue (this, out r))
			return;

		// Instances still handed out go too.
		for (int i = 0; i < r.all.Count; i++) {
			if (r.all [i] != null)
				Destroy (r.all [i].gameObject);
		}
		_recyclers.Remove (this);
	}

	public RecycleableObject GetNext ()
	{
		Recycler r = GetRecycler ();
		RecycleableObject o = null;
		// Instances destroyed with their scene are dropped; an empty pool grows by one.
		while (o == null && r.free.Count > 0)
			o = r.free.Pop ();
		if (o == null)
			o = CreateInstance (r);

		o.gameObject.SetActive (true);
		return o;
	}

	public RecycleableObject GetNext (Vector3 position, Quaternion rotation)
	{
		RecycleableObject o = GetNext ();
		o._transform.position = position;
		o._transform.rotation = rotation;
		return o;
	}

	/// <summary>
	/// Returns this instance to its pool, inactive; an object that came from no pool is destroyed.
	/// </summary>
	public void Free ()
	{
		OnFree ();
		gameObject.SetActive (false);

		if (_recycler != null)
			_recycler.free.Push (this);
		else
			Destroy (gameObject);
	}

	public virtual void OnFree ()
	{
	}

	protected Recycler GetRecycler ()
	{
		Recycler r;
		if (!_recyclers.TryGetValue (this, out r)) {
			r = new Recycler ();
			_recyclers [this] = r;
		}
		return r;
	}

	protected RecycleableObject CreateInstance (Recycler r)
	{
		RecycleableObject o = Instantiate (this);
		o._recycler = r;
		r.all.Add (o);
		return o;
	}
}
