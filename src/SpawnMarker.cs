using UnityEngine;

/// <summary>
/// Marks a spawn point that refills; a zombie arriving there comes with the marker's effect.
/// </summary>
public class SpawnMarker : MonoBehaviour
{
	public ParticleSystem effect;

	public void SpawnZombie(Zombie z)
	{
		if (effect) {
			effect.Play(true);
		}

		z.PlayIdle();
	}
}
