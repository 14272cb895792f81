/// <summary>
/// The spawning side of a level.
/// </summary>
[System.Serializable]
public class LevelSpawnManager
{
	public LevelBaseSettings settings;
}
