/// <summary>
/// The spawning side of a level.
/// </summary>
[System.Serializable]
public class LevelSpawnManager
{
	public LevelBaseSettings settings;

	/// <summary>
	/// The zombie standing in each spawn cell, and every zombie spawned so far.
	/// </summary>
	public Zombie[,] zombies;
	public GRList<Zombie> spawnedZombies;
}
