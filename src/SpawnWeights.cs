using UnityEngine;

/// <summary>
/// How a zombie collection spreads its spawns over a level; saved settings refer to it by name.
/// </summary>
public class SpawnWeights : ScriptableObject
{
	public const string weightsDirectory = "SpawnWeights/";

	/// <summary>
	/// Share of the reclaimed zombies added to the spawn total.
	/// </summary>
	public float reclaimed;

	/// <summary>
	/// Chance that a pick is biased instead of uniform.
	/// </summary>
	public SpawnWeightCurve difficultyWeight;

	/// <summary>
	/// Where among the free spawns a biased pick lands, 0 first to 1 last.
	/// </summary>
	public SpawnWeightCurve difficultyBias;

	/// <summary>
	/// How far a spawn's own weight pulls the pick toward zombies the goals need.
	/// </summary>
	public SpawnWeightCurve difficultyNeededBias;

	/// <summary>
	/// An empty name, as written for missing weights, gives null.
	/// </summary>
	public static SpawnWeights LoadWeights(string n)
	{
		if (string.IsNullOrEmpty(n)) {
			return null;
		}

		return Resources.Load(weightsDirectory + n) as SpawnWeights;
	}
}
