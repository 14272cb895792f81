using UnityEngine;

/// <summary>
/// Catches fire for its zombie: the zombie burns for duration seconds, setting off what its flame
/// touches, and dies.
/// </summary>
public class ZombieFireNode : MonoBehaviour {

	public Zombie zombie;
	public float duration = 1f;

	public void OnFlameContact()
	{
		if (zombie.dead) {
			return;
		}

		Flame.CreateCapsuleFlame(zombie.transform, new Vector3(0, 1.0f, 0), 0.5f, 2.0f, duration);
		zombie.Kill(zombie.transform.position, Vector3.zero);
	}
}
