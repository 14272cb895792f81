using System.IO;
using UnityEngine;

/// <summary>
/// The player's progress, energy and the levels directory, loaded on first use and kept in one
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

	private static LevelsDirectory _levelsDirectory;
	private static SZ3LocalProgressData _progress;
	private static EnergySystem _energy;
	private static bool _firstLaunch;
	private static ObfuscatedFile _file;

	public static LevelsDirectory levelsDirectory { get { Load(); return _levelsDirectory; } }
	public static SZ3LocalProgressData progress { get { Load(); return _progress; } }
	public static EnergySystem energy { get { Load(); return _energy; } }

	/// <summary>
	/// True until a run has saved any progress.
	/// </summary>
	public static bool firstLaunch { get { Load(); return _firstLaunch; } }

	public static int lastSeenCurrentLevel
	{
		get { Load(); return _file.GetInt(lastSeenCurrentLevelKey, -1); }
	}

	/// <summary>
	/// Marks the current level as seen, so its unlock effect plays only once.
	/// </summary>
	public static void OnSeenCurrentLevel()
	{
		Load();
		_file.SetInt(lastSeenCurrentLevelKey, _progress.currentLevel);
	}

	/// <summary>
	/// Writes the energy and progress, as both scenes do when the game is paused or quit.
	/// </summary>
	public static void Save()
	{
		energy.Save();
		progress.Save();
	}

	private static void Load()
	{
		// The directory is set first, so the progress can read it while it loads.
		if (_levelsDirectory != null)
			return;

		_levelsDirectory = LevelsDirectory.LoadDirectory();

		_firstLaunch = !File.Exists(Path.Combine(Application.persistentDataPath, fileName));
		_file = new ObfuscatedFile(fileName);
		_progress = new SZ3LocalProgressData(_file);
		_energy = new EnergySystem(_file, energyName, maxEnergy, energyRechargeSeconds, _progress.gold, energyRefillCost, "Lives");
	}
}
