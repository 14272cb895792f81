using UnityEngine;

/// <summary>
/// A collider of a zombie; passes what hits it on to the zombie.
/// </summary>
public class ZombieCollision : MonoBehaviour {

	public Zombie zombie;

	public void Kill(Vector3 pos, Vector3 force)
	{
		zombie.Kill(pos, force);
	}

	/// <summary>
	/// Throws the zombie straight away from the centre of the explosion.
	/// </summary>
	public void KillExplosion(Vector3 position, float radius, float force)
	{
		zombie.Kill(position, (zombie.transform.position - position).normalized * force);
	}

	/// <summary>
	/// Fire kills in place.
	/// </summary>
	public void Flame(Vector3 pos)
	{
		zombie.Kill(pos, Vector3.zero);
	}
}
