using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled one-shot effect: each time it is handed out it plays its animation and goes back to the
/// pool after length seconds.
/// </summary>
public class RecycleableAnimation : RecycleableObject
{
	public float length = 1f;

	// The animation itself starts with the object; the pool only needs to know when it is over.
	void OnEnable ()
	{
		StartCoroutine (DelayedFree ());
	}

	protected IEnumerator DelayedFree ()
	{
		yield return new WaitForSeconds (length);
		Free ();
	}
}
