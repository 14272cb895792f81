using System.IO;
using UnityEngine;

/// <summary>
/// The player's progress, energy and the levels directory, ready on first use and kept in one
/// save file.
/// </summary>
public static class _TEMP_Progress
{
	public const string fileName = "progress";
	public const string energyName = "energy";
	public const int maxEnergy = 5;
	public const int energyRechargeSeconds = 30 * 60;
	public const int energyRefillCost = 20;
	public const string lastSeenCurrentLevelKey = "lastSeenCurrentLevel";

	public static LevelsDirectory levelsDirectory { get; private set; }
	public static SZ3LocalProgressData progress { get; private set; }
	public static EnergySystem energy { get; private set; }

	/// <summary>
	/// True until a run has saved any progress.
	/// </summary>
	public static bool firstLaunch { get; private set; }
	public static int lastSeenCurrentLevel { get; private set; }

	private static ObfuscatedFile _file;

	static _TEMP_Progress()
	{
		levelsDirectory = LevelsDirectory.LoadDirectory();

		firstLaunch = !File.Exists(Path.Combine(Application.persistentDataPath, fileName));
		_file = new ObfuscatedFile(fileName);
		progress = new SZ3LocalProgressData(_file);
		energy = new EnergySystem(_file, energyName, maxEnergy, energyRechargeSeconds, progress.gold, energyRefillCost, "Lives");

		lastSeenCurrentLevel = _file.GetInt(lastSeenCurrentLevelKey, -1);
	}

	/// <summary>
	/// Marks the current level as seen, so its unlock effect plays only once.
	/// </summary>
	public static void OnSeenCurrentLevel()
	{
		lastSeenCurrentLevel = progress.currentLevel;
		_file.SetInt(lastSeenCurrentLevelKey, lastSeenCurrentLevel);
	}
}
