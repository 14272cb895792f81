using UnityEngine;

/// <summary>
/// Gate on the level map before the given level: locked until the player has reached that level
/// with no gate pending.
/// </summary>
public class UIGateButton : MonoBehaviour
{
	public GameObject lockIcon;

	protected int _level;

	public void Initialize(Menu manager, int level)
	{
		_level = level;
		Refresh();
		_TEMP_Progress.progress.onCurrentLevelChanged += Refresh;
	}

	private void OnDestroy()
	{
		_TEMP_Progress.progress.onCurrentLevelChanged -= Refresh;
	}

	protected void Refresh()
	{
		var open = _level < _TEMP_Progress.progress.currentLevel || (_level == _TEMP_Progress.progress.currentLevel && _TEMP_Progress.progress.currentGateLevel < 0);
		lockIcon.SetActive(!open);
	}
}
