using UnityEngine;

/// <summary>
/// One "kill this many of a zombie" goal of a level. Points past the target still count.
/// </summary>
public class ZombieGoal : IGoal
{
	public ZombieGoalSettings settings;

	public int target;

	public int count { get; set; }

	/// <summary>
	/// Never below 0; 0 means the goal is met.
	/// </summary>
	public int remaining {
		get { return Mathf.Max(target - count, 0); }
	}

	public Sprite largeSprite {
		get { return settings.largeSprite; }
	}

	public ZombieGoal(ZombieGoalSettings s, int t)
	{
		settings = s;
		target = t;
	}
}
