using System;
using System.Linq;
using Xunit;

public class J06_DailyLevelsTests : GameTest
{
	static int[] DailyIds()
	{
		return DailyLevelManager.dailyLevels.Select(l => l.levelId).ToArray();
	}

	[Fact]
	public void J06_ThreeSingleLevelsPickedAndKeptAcrossRestart()
	{
		int[] ids = DailyIds();
		int[] singles = _TEMP_Progress.levelsDirectory.singleLevels.Select(l => l.levelId).ToArray();
		Assert.Equal(3, ids.Distinct().Count());
		Assert.All(ids, id => Assert.Contains(id, singles));
		Assert.False(DailyLevelManager.RefreshDailyLevels());

		Restart();
		Assert.Equal(ids, DailyIds());
		Assert.InRange(DailyLevelManager.changeCountdown, TimeSpan.Zero, TimeSpan.FromDays(1));
	}

	[Fact]
	public void PicksFillFromTheLowestStarTierAndRenewAfterMidnight()
	{
		LevelInfo[] singles = _TEMP_Progress.levelsDirectory.singleLevels;
		singles[0].score = 1f;
		singles[1].score = .4f;
		singles[2].score = 0f;
		singles[3].score = .5f;
		Assert.True(DailyLevelManager.RefreshDailyLevels(true));
		Assert.Equal(new[] { singles[1].levelId, singles[2].levelId, singles[3].levelId }, DailyIds().OrderBy(i => i).ToArray());

		// A change time already past when the program starts picks anew for the next midnight.
		new ObfuscatedFile(DailyLevelManager.fileName).SetDateTime(DailyLevelManager.changeTimekey, DateTime.Now.AddMinutes(-1));
		Restart();
		Assert.Equal(DateTime.Today.AddDays(1), DailyLevelManager.changeTime);
	}
}
