using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the level's points: credits them to goals, and marks the goal item and the zombies the
/// aimed shot will hit. Marks last for the frame the aim was drawn in.
/// </summary>
public class UIPointManager : MonoBehaviour
{
	public LevelGoalItem targetedItem { get; protected set; }

	public List<Zombie> targetedZombies = new List<Zombie>();

	protected LevelManager _manager;

	public void Initialize(LevelManager m)
	{
		_manager = m;
	}

	public void TargetGoalItem(LevelGoalItem item)
	{
		targetedItem = item;
	}

	public void TargetZombie(Zombie z)
	{
		if (!targetedZombies.Contains(z)) {
			targetedZombies.Add(z);
		}
	}

	/// <summary>
	/// Credits count points to the goal and moves the level's star bar; worldPos is where they were
	/// won.
	/// </summary>
	public void AddPoints(ZombieGoal goal, int count, Vector3 worldPos)
	{
		goal.count += count;
		if (_manager != null && _manager.hud.stars)
			_manager.hud.stars.UpdatePoints(_manager.zombieGoals);
	}

	void LateUpdate()
	{
		targetedItem = null;
		targetedZombies.Clear();
	}
}
