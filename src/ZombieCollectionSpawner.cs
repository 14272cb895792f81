using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes zombies from a collection, leaning toward the ones the level's goals still need.
/// </summary>
public class ZombieCollectionSpawner
{
	protected ZombieCollection _collection;
	protected ZombieGoal[] _goals;
	protected List<Zombie> _needed = new List<Zombie>();

	public ZombieCollectionSpawner(ZombieCollection c, ZombieGoal[] goals)
	{
		_collection = c;
		_goals = goals;
	}

	/// <summary>
	/// Refreshes which zombies of the collection a goal still needs.
	/// </summary>
	public void PrepareSpawns()
	{
		_needed.Clear();

		for (int i=0; i < _goals.Length; ++i) {
			if (_goals[i].settings == null || _goals[i].remaining <= 0) {
				continue;
			}

			if (System.Array.IndexOf(_collection.zombies, _goals[i].settings.zombie) >= 0) {
				_needed.Add(_goals[i].settings.zombie);
			}
		}
	}

	/// <summary>
	/// A new zombie, not yet placed. With chance 1 - neededValue it is one a goal needs; 1 means any
	/// zombie of the collection.
	/// </summary>
	public Zombie SpawnZombie(SpawnWeights weights, float neededValue, float goals, float goalDistance)
	{
		Zombie prefab;

		if (_needed.Count > 0 && Random.Range(0.0f, 1.0f) < 1.0f - neededValue) {
			prefab = _needed[Random.Range(0, _needed.Count)];
		}else{
			prefab = _collection.zombies[Random.Range(0, _collection.zombies.Length)];
		}

		return Object.Instantiate(prefab);
	}
}
