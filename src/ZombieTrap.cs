/*
 * Kills any Zombie that collides with this trap, throwing it upward.
 */
using UnityEngine;

public class ZombieTrap : MonoBehaviour {

	void OnCollisionEnter(Collision c)
	{
		Zombie z = c.collider.GetComponent<Zombie> ();
		
		if (!z) {
			return;
		}

		z.Kill(transform.position, Vector3.up * 5.0f);
	}
}
