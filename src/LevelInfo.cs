using UnityEngine;

/// <summary>
/// One level of the directory: its id, its look in the menus, the player's best score on it, and
/// what it is built from: its size, shots, goals, and a data file holding its grid, zombie spawns
/// and path.
/// </summary>
public class LevelInfo : ScriptableObject
{
	[SerializeField] protected int _levelId = -1;
	[SerializeField] protected Sprite _weaponSprite;
	[SerializeField] protected Texture _backgroundTexture;
	[SerializeField] protected Texture _parallaxTexture;
	protected float _score;

	public LevelBaseSettings baseSettings;
	public TextAsset data;
	public int shots;
	public ZombieGoalSettings[] zombieGoals;
	public int[] zombieTargets;
	public LevelGoalSettings[] itemGoals;
	public int[] itemCounts;

	/// <summary>
	/// Below 0 means the level has no id and keeps no score.
	/// </summary>
	public int levelId { get { return _levelId; } }
	public Sprite weaponSprite { get { return _weaponSprite; } }
	public Texture backgroundTexture { get { return _backgroundTexture; } }
	public Texture parallaxTexture { get { return _parallaxTexture; } }

	/// <summary>
	/// Place in LevelsDirectory.levels, or -1 for single and gate levels.
	/// </summary>
	public int index { get; protected set; }

	/// <summary>
	/// Best score as a fraction of the points for the third star; a lower score leaves it as it is.
	/// </summary>
	public float score { get { return _score; } set { _score = Mathf.Max(_score, value); } }

	/// <summary>
	/// 0 to 3: one for each star threshold of the default star settings the best score reached.
	/// </summary>
	public int stars
	{
		get
		{
			StarSettings s = LevelItemSettings.settings.defaultStarSettings;
			float points = score * s.starPoints2;
			return (points >= s.starPoints0 ? 1 : 0) + (points >= s.starPoints1 ? 1 : 0) + (points >= s.starPoints2 ? 1 : 0);
		}
	}

	public void OnDirectoryLoaded(int i, LevelsDirectory directory)
	{
		index = i;
	}

	/// <summary>
	/// New goals for a play of the level, one for each zombie goal and its target.
	/// </summary>
	public ZombieGoal[] CreateZombieGoals()
	{
		ZombieGoal[] g = new ZombieGoal[zombieGoals.Length];
		for (int i = 0; i < g.Length; ++i)
			g[i] = new ZombieGoal(zombieGoals[i], zombieTargets[i]);
		return g;
	}

	/// <summary>
	/// New goals for a play of the level, one for each goal item and its count.
	/// </summary>
	public LevelGoal[] CreateItemGoals()
	{
		LevelGoal[] g = new LevelGoal[itemGoals.Length];
		for (int i = 0; i < g.Length; ++i)
			g[i] = new LevelGoal(itemGoals[i], itemCounts[i]);
		return g;
	}
}
