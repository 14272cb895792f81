using UnityEngine;

/// <summary>
/// Decides whether a crate drops when a level is lost and gives its gold to the player.
/// </summary>
public static class LootCrateManager
{
	public const float dropChance = 0.5f;
	public const int crateGold = 50;

	/// <summary>
	/// Returns null when no crate drops.
	/// </summary>
	public static LootCrate DropLevelLoseCrate ()
	{
		if (Random.value >= dropChance)
		{
			return null;
		}

		LootCrate crate = new LootCrate(crateGold);
		_TEMP_Progress.progress.gold.Give(crate.gold);
		return crate;
	}
}
