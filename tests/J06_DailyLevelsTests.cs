/*
 * Daily level tests. Three distinct single levels are picked, saved and kept across Restart. A
 * forced refresh picks from the lowest star tier, and a change time already past picks anew for
 * the next midnight. A directory with too few single levels leaves slots empty. The last test
 * wires the menu's daily-level picker by hand and checks its stars and countdown, and that a click
 * loads the game.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J06_DailyLevelsTests : GameTest
{
	static int[] DailyIds()
	{
		return DailyLevelManager.dailyLevels.Select(l => l.levelId).ToArray();
	}

	[Fact]
	public void ThreeSingleLevelsPickedAndKeptAcrossRestart()
	{
		int[] ids = DailyIds();
		int[] singles = _TEMP_Progress.levelsDirectory.singleLevels.Select(l => l.levelId).ToArray();
		Assert.Equal(3, ids.Distinct().Count());
		Assert.All(ids, id => Assert.Contains(id, singles));
		// Without force, a pick already made is kept and the call returns false.
		Assert.False(DailyLevelManager.RefreshDailyLevels());

		Restart();
		Assert.Equal(ids, DailyIds());
		// The countdown to the next change lies within one day.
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
		// The single level at score 1 is left out; the other three fill the slots.
		Assert.Equal(new[] { singles[1].levelId, singles[2].levelId, singles[3].levelId }, DailyIds().OrderBy(i => i).ToArray());

		// A change time already past when the program starts picks anew for the next midnight.
		new ObfuscatedFile(DailyLevelManager.fileName).SetDateTime(DailyLevelManager.changeTimekey, DateTime.Now.AddMinutes(-1));
		Restart();
		Assert.Equal(DateTime.Today.AddDays(1), DailyLevelManager.changeTime);
	}

	[Fact]
	public void FewerSingleLevelsThanSlotsFillWhatTheyCan()
	{
		LevelInfo[] two = _TEMP_Progress.levelsDirectory.singleLevels.Take(2).ToArray();
		_TEMP_Progress.levelsDirectory.singleLevels = two;
		// It runs on another thread with a five-second wait, so a refresh that never ends fails
		// the test instead of stalling it.
		Assert.True(System.Threading.Tasks.Task.Run(() => DailyLevelManager.RefreshDailyLevels(true)).Wait(5000));
		Assert.Equal(two.Select(l => l.levelId).OrderBy(i => i), DailyLevelManager.dailyLevels.Take(2).Select(l => l.levelId).OrderBy(i => i));
		// Two levels for three slots leave the third slot null.
		Assert.Null(DailyLevelManager.dailyLevels[2]);
	}

	[Fact]
	public void J06_MenuOpensTheDailyLevelsWithStarsAndCountdownAndPlayingOneLoadsIt()
	{
		Application.LoadLevel("menu");
		Menu menu = Ui.Live(Ui.Make<Menu>());
		Ui.Step(1);
		UIDailyLevel picker = Ui.Make<UIDailyLevel>();
		picker.levelButtons = new UIDailyLevelButton[3];
		for (int i = 0; i < 3; i++)
		{
			UIDailyLevelButton b = picker.levelButtons[i] = Ui.Make<UIDailyLevelButton>(picker);
			b.weapon = Ui.Make<Image>(b);
			b.stars = new[] { Ui.Go(b), Ui.Go(b), Ui.Go(b) };
		}
		picker.backgroundDim = Ui.Panel();
		picker.stars = Ui.Make<UIStarsList>(picker);
		picker.inviteButton = Ui.Go(picker);
		picker.loginButton = Ui.Go(picker);
		picker.timer = Ui.Make<UIDateTime>(picker);
		picker.timer.time = Ui.Make<Text>(picker);
		picker.timer.precision = UIDateTimePrecision.HOURS;
		menu.dailyLevels = Ui.Live(picker);
		DailyLevelManager.RefreshDailyLevels(true);
		// Score .5 gives that level one star; the unscored level 0 shows none.
		DailyLevelManager.dailyLevels[1].score = .5f;
		menu.ShowDailyLevels();
		Ui.Step(2);

		Assert.True(picker.visible && picker.backgroundDim.visible);
		Assert.Equal(new[] { true, false, false }, picker.levelButtons[1].stars.Select(s => s.activeSelf).ToArray());
		Assert.False(picker.levelButtons[0].stars[0].activeSelf);
		// Hours precision shows hh:mm:ss after the TIME_REMAINING text.
		Assert.Matches("^" + Language.Get("TIME_REMAINING") + " [0-2][0-9]:[0-5][0-9]:[0-5][0-9]$", picker.timer.time.text);

		picker.OnLevelButtonClicked(2);
		Assert.Equal("game", Application.loadedLevelName);
		// Clicking slot 2 loads the game with that slot's level id.
		Assert.Equal(DailyLevelManager.dailyLevels[2].levelId, LevelConfig.levelId);
	}
}
