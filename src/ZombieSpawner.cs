/*
 * A grid-placed spawner that creates zombies from a prefab at its own position. It counts spawns
 * against maxSpawns and tests for free space with a physics sphere.
 */
using UnityEngine;

public class ZombieSpawner : MonoBehaviour {

	public Zombie zombiePrefab;
	public int maxSpawns = -1;
	public int moveDirection;

	public GridPoint point { get; protected set; }
	public Zombie[,] zombies { get; protected set; }

	protected int _spawnCount = 0;

	public bool spawnOpen { get; protected set; }

	public void Initialize(Grid g, Zombie[,] z)
	{
		// The grid point is taken from the position raised by half a unit.
		point = GridUtils.PointAtPosition(g.width, g.height, transform.position + new Vector3(0, 0.5f, 0), false);
		zombies = z;
	}

	public Zombie SpawnZombie(System.Action<Zombie, int> killCallback)
	{
		Zombie z = Instantiate (zombiePrefab);

		z.transform.position = transform.position;
		z.Spawn(point);
		_spawnCount += 1;
		return z;
	}

	public void OnZombieKilled()
	{
	}

	//=================================================================================================================
	//=Check for spawn availabilities==================================================================================

	public bool CheckSpawn()
	{
		// A maxSpawns of zero or less, such as the default -1, puts no limit on spawns.
		if (maxSpawns > 0) {
			if (_spawnCount >= maxSpawns) {
				spawnOpen = false;
				return false;
			}
		}

		// Open only when no collider touches a 0.45 radius sphere half a unit above the spawner.
		spawnOpen = !Physics.CheckSphere (transform.position + new Vector3(0, 0.5f, 0), 0.45f);

		return spawnOpen;
	}

}
