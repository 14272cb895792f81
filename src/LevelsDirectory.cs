using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every level of the game: the campaign in order, the gates between its levels and the single
/// levels the daily picks come from.
/// </summary>
public class LevelsDirectory : ScriptableObject
{
	public const string directoryPath = "Levels/LevelsDirectory";

	public float version;
	public LevelInfo[] levels;
	public GateInfo[] gates;
	public LevelInfo[] singleLevels;

	/// <summary>
	/// Every level with an id, by levelId; the same instances as the lists above.
	/// </summary>
	public Dictionary<int, LevelInfo> organizedLevels { get; protected set; }

	public int stars
	{
		get
		{
			int s = 0;
			foreach (LevelInfo l in organizedLevels.Values)
				s += l.stars;
			return s;
		}
	}

	/// <summary>
	/// Null when the asset is missing.
	/// </summary>
	public static LevelsDirectory LoadDirectory()
	{
		LevelsDirectory directory = Resources.Load(directoryPath) as LevelsDirectory;
		if (directory != null)
			directory.OnLoaded();
		return directory;
	}

	protected void OnLoaded()
	{
		organizedLevels = new Dictionary<int, LevelInfo>();

		for (int i = 0; i < levels.Length; ++i)
		{
			levels[i].OnDirectoryLoaded(i, this);
			Organize(levels[i]);
		}

		for (int i = 0; i < gates.Length; ++i)
		{
			gates[i].OnDirectoryLoaded();
			Organize(gates[i].level0);
			Organize(gates[i].level1);
			Organize(gates[i].level2);
		}

		for (int i = 0; i < singleLevels.Length; ++i)
		{
			singleLevels[i].OnDirectoryLoaded(-1, this);
			Organize(singleLevels[i]);
		}
	}

	protected void Organize(LevelInfo l)
	{
		if (l.levelId >= 0)
			organizedLevels[l.levelId] = l;
	}
}
