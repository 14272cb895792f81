using UnityEngine;

/// <summary>
/// The menu scene's manager.
/// </summary>
public class Menu : MonoBehaviour
{
	public UILevelInfo levelInfo;

	/// <summary>
	/// Opens the level's info panel; playing from there loads the game scene.
	/// </summary>
	public void ShowLevelInfo(LevelInfo level)
	{
		levelInfo.Show(level, new IGoal[0], OnPlayLevel, null, true);
	}

	protected void OnPlayLevel()
	{
		Application.LoadLevel("game");
	}
}
