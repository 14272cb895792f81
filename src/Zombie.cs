using UnityEngine;
using System.Collections;

/// <summary>
/// A zombie in a grid cell. Killed, it stops taking hits, its body is thrown by the force and it
/// is removed two seconds later, which frees its cell.
/// </summary>
public class Zombie : MonoBehaviour {

	public Animation anim;

	public GridPoint point { get; protected set; }

	public bool dead { get; protected set; }

	public void Spawn(GridPoint p)
	{
		point = p;
	}

	public void PlayIdle()
	{
		if (anim) {
			anim.Play("Idle");
		}
	}

	public void Kill(Vector3 sourcePosition, Vector3 force)
	{
		if (dead) {
			return;
		}

		dead = true;

		GetComponent<Collider>().enabled = false;

		Rigidbody body = GetComponent<Rigidbody>();
		if (body) {
			body.isKinematic = false;
			body.AddForce(force, ForceMode.Impulse);
		}

		StartCoroutine(DelayedDestroy());
	}

	protected IEnumerator DelayedDestroy()
	{
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}
}
