/// <summary>
/// The level chosen to play, kept across the load of the game scene.
/// </summary>
public static class LevelConfig
{
	public static int levelId { get; set; }
}
