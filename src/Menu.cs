using System.Linq;
using UnityEngine;

/// <summary>
/// The menu scene's manager. It starts the game's services, keeps the energy recharging and saves
/// the progress and energy when the game is paused or quit.
/// </summary>
public class Menu : MonoBehaviour
{
	public UILevelInfo levelInfo;
	public UIDailyLevel dailyLevels;

	protected static bool _servicesStarted;

	protected void Awake()
	{
		// The scene is loaded again on a language change; the services start once a run.
		if (_servicesStarted)
			return;

		_servicesStarted = true;

		SZ3Analytics.StartSession();
		SZ3IAP.Initialize();
		GRAds.Initialize();
		SZ3Ads.Initialize();
		SZ3Ads.Startup();
		SZ3Facebook.Initialize();
		GRCognito.Initialize();
		LevelUpdater.Initialize();
		LevelUpdater.UpdateLevelData(OnLevelDataUpdated, OnLevelDataFailed);
	}

	protected void Start()
	{
		DailyLevelManager.RefreshDailyLevels();
		Debug.Log("Daily levels: " + string.Join(", ", DailyLevelManager.dailyLevels.Select(l => l.levelId)));
	}

	protected void Update()
	{
		_TEMP_Progress.energy.Update();
	}

	protected void OnApplicationPause(bool paused)
	{
		if (paused)
			Save();
	}

	protected void OnApplicationQuit()
	{
		Save();
	}

	protected void Save()
	{
		_TEMP_Progress.Save();
		SZ3Facebook.Save();
	}

	/// <summary>
	/// Opens the level's info panel with its goals; playing from there loads the game scene.
	/// </summary>
	public void ShowLevelInfo(LevelInfo level)
	{
		IGoal[] goals = level.CreateZombieGoals().Concat<IGoal>(level.CreateItemGoals()).ToArray();
		levelInfo.Show(level, goals, OnPlayLevel, null, true);
	}

	/// <summary>
	/// Opens the daily levels panel; playing one from there loads the game scene.
	/// </summary>
	public void ShowDailyLevels()
	{
		dailyLevels.Show(OnPlayLevel, null, true);
	}

	protected void OnPlayLevel()
	{
		Application.LoadLevel("game");
	}

	protected void OnLevelDataUpdated()
	{
		Debug.Log("Level data updated");
	}

	protected void OnLevelDataFailed()
	{
		Debug.Log("Level data update failed");
	}
}
