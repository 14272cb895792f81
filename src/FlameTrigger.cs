/*
 * Sends each trigger contact to the shared flame handling, using this object's position.
 */
using UnityEngine;

public class FlameTrigger : MonoBehaviour
{
	void OnTriggerEnter (Collider c)
	{
		Flame.OnFlameCollision (transform.position, c);
	}
}
