using UnityEngine;

/// <summary>
/// Holds the level being played: its grid, goals, path, shots and bonus roulette. The level's
/// platforms and walls are its children.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public DestructibleBlockGrid grid;
	public ZombieGoal[] zombieGoals;
	public PathPoint[] pathPoints;
	public BonusSettings bonusSettings;
	public UIHud hud;
	public LevelSpawnManager spawnManager;

	public int shotsRemaining { get; protected set; }

	protected void Awake()
	{
		Explosion.LoadParticle();
		Flame.LoadAssets();
	}

	protected void OnDestroy()
	{
		Explosion.FreeParticle();
		Flame.FreeAssets();
	}

	public void AddShots(int count)
	{
		shotsRemaining += count;
	}
}
