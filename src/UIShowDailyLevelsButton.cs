/*
 * Button showing the star total from the levels directory, updated on enable and whenever friends'
 * scores refresh. On enable it also highlights itself and a second button if any loaded daily
 * level still has zero stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowDailyLevelsButton : MonoBehaviour
{
	public Text stars;
	public UIButtonHighlight highlight;
	public UIButtonHighlight otherHighlight;

	protected void Start()
	{
		SZ3Friends.onFriendsScoresRefreshed += OnStarsChanged;
	}

	protected void OnDestroy()
	{
		SZ3Friends.onFriendsScoresRefreshed -= OnStarsChanged;
	}

	protected void OnEnable()
	{
		OnStarsChanged();

		var playFreeDailyLevel = false;
		for(int i = 0; i < DailyLevelManager.dailyLevels.Length; i++)
		{
			// Empty daily-level slots are skipped rather than counted as unplayed.
			if(DailyLevelManager.dailyLevels[i] == null) continue;

			if(DailyLevelManager.dailyLevels[i].stars == 0)
			{
				playFreeDailyLevel = true;
				break;
			}
		}
		highlight.highlighted = playFreeDailyLevel;
		otherHighlight.highlighted = playFreeDailyLevel;
	}

	protected void OnStarsChanged()
	{
		stars.text = _TEMP_Progress.levelsDirectory.stars.ToString();
	}
}
