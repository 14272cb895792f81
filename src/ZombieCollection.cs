using UnityEngine;

/// <summary>
/// The zombie prefabs one set of spawn settings draws from; saved settings refer to it by name.
/// </summary>
public class ZombieCollection : ScriptableObject
{
	public const string collectionDirectory = "ZombieCollections/";

	public Zombie[] zombies;

	public static ZombieCollection LoadCollection(string n)
	{
		if (string.IsNullOrEmpty(n)) {
			return null;
		}

		return Resources.Load(collectionDirectory + n) as ZombieCollection;
	}

	public ZombieCollectionSpawner GetSpawner(ZombieGoal[] goals)
	{
		return new ZombieCollectionSpawner(this, goals);
	}
}
