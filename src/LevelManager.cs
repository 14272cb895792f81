using System.IO;
using UnityEngine;

/// <summary>
/// Holds the level being played: its grid, goals, path, character, shots and bonus roulette. The
/// level's platforms and walls are its children. Saves the progress and energy when the game is
/// paused or quit, as the menu does.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public DestructibleBlockGrid grid;
	public ZombieGoal[] zombieGoals;
	public PathPoint[] pathPoints;
	public BonusSettings bonusSettings;
	public UIHud hud;
	public LevelSpawnManager spawnManager;
	public LevelGoal[] levelGoals;

	public int shotsRemaining { get; protected set; }

	protected void Awake()
	{
		Explosion.LoadParticle();
		Flame.LoadAssets();
	}

	/// <summary>
	/// Builds the level LevelConfig.levelId names. An id naming no level, as for a manager set up by
	/// hand, builds nothing.
	/// </summary>
	protected void Start()
	{
		LevelInfo level;
		if (!_TEMP_Progress.levelsDirectory.organizedLevels.TryGetValue(LevelConfig.levelId, out level))
		{
			Debug.LogWarning("No level " + LevelConfig.levelId);
			return;
		}
		Debug.Log("Level " + level.levelId);

		LevelItemSettings items = LevelItemSettings.settings;
		ThemeSettings theme = items.defaultThemeSettings;
		spawnManager = new LevelSpawnManager();
		spawnManager.settings = level.baseSettings;

		// The data file holds the block grid, then the zombie spawns, then the path.
		BinaryReader reader = new BinaryReader(new MemoryStream(level.data.bytes));
		grid = new DestructibleBlockGrid(reader);
		ZombieSpawnSettings spawns = new ZombieSpawnSettings(reader);
		ReadPath(reader);

		grid.Initialize(items.destructibleBlockPrefab, theme.destructibleCollection, theme.destructibleCollectionDestroyed);
		Debug.Log("Grid " + grid.width + "x" + grid.height + ": " + FindObjectsOfType<DestructibleBlock>().Length + " blocks");

		for (int i = 0; i < theme.decorations.Length; ++i)
		{
			Debug.Log("Decoration: " + theme.decorations[i].name);
			theme.decorations[i].CreateData(this);
		}

		zombieGoals = level.CreateZombieGoals();
		for (int i = 0; i < zombieGoals.Length; ++i)
			Debug.Log("Goal: " + zombieGoals[i].target + " " + zombieGoals[i].settings.displayName);

		Debug.Log("Path: " + pathPoints.Length + " points");
		// The character's feet stand 1 below the first path point, as CharacterMover places them.
		Character character = (Character)Instantiate(items.defaultCharacter, pathPoints[0].movePoints[0].position + new Vector3(0f, -1f, 0f), Quaternion.identity);
		Debug.Log("Character at " + character.transform.position);
		levelGoals = level.CreateItemGoals();
		for (int i = 0; i < levelGoals.Length; ++i)
		{
			levelGoals[i].SpawnItems(this);
			Debug.Log("Goal: " + levelGoals[i].count + " " + levelGoals[i].settings.displayName);
		}

		AddShots(level.shots);
		Debug.Log("Shots: " + shotsRemaining);
		if (hud.shots)
			hud.shots.Initialize(shotsRemaining);

		StarSettings stars = items.defaultStarSettings;
		if (hud.stars)
			hud.stars.Initialize(stars.starPoints0, stars.starPoints1, stars.starPoints2);
		hud.points.Initialize(this);
		Debug.Log("Stars at " + stars.starPoints0 + ", " + stars.starPoints1 + ", " + stars.starPoints2 + " points");

		bonusSettings = items.defaultBonusSettings;
		if (hud.roulette)
			hud.roulette.Initialize(this);
		Debug.Log("Bonus roulette: " + bonusSettings.items.Length + " items");

		// The first section's zombies, aiming at the spawn count over the whole level.
		spawnManager.zombies = new Zombie[spawns.spawns.width, spawns.spawns.height];
		spawnManager.spawnedZombies = new GRList<Zombie>(spawns.totalSpawnPoints);
		spawns.CreateCollectionSpawner(zombieGoals);
		spawns.BeginLoad(spawns.spawnCount, theme.spawnMarker);
		int all = spawns.totalSpawnPoints;
		spawns.SpawnSectionZombies(0, shotsRemaining, 0f, all, all, all, spawnManager.spawnedZombies, spawnManager.zombies);
		Debug.Log("Zombies: " + spawnManager.spawnedZombies.Count);
	}

	protected void ReadPath(BinaryReader reader)
	{
		pathPoints = new PathPoint[reader.ReadInt32()];
		for (int i = 0; i < pathPoints.Length; ++i)
		{
			pathPoints[i] = new PathPoint();
			pathPoints[i].movePoints = new PathMovePoint[reader.ReadInt32()];
			for (int k = 0; k < pathPoints[i].movePoints.Length; ++k)
			{
				PathMovePoint p = new PathMovePoint();
				p.type = (PathMovePoint.PathMovePointType)reader.ReadByte();
				p.position = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				pathPoints[i].movePoints[k] = p;
			}
		}
	}

	protected void OnDestroy()
	{
		Explosion.FreeParticle();
		Flame.FreeAssets();
	}

	protected void OnApplicationPause(bool paused)
	{
		if (paused)
			_TEMP_Progress.Save();
	}

	protected void OnApplicationQuit()
	{
		_TEMP_Progress.Save();
	}

	public void AddShots(int count)
	{
		shotsRemaining += count;
	}
}
