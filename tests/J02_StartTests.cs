/*
 * Start-up tests for the menu and game scenes. StartMenu loads the menu scene and wires a Menu
 * with its level-info panel. The tests then step frames and check several things: the services
 * that start, energy recharge from the saved file, the goals shown, and the level that Play loads.
 * A game scene built from LevelConfig.levelId is checked too. The last test checks that pausing
 * and quitting save the energy, and that a menu loaded again in the same run logs no new session
 * start.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J02_StartTests : GameTest
{
	/// <summary>
	/// The menu scene loads first, then the Menu and its three goal images are wired; the first
	/// test expects level 2 to light the first two images and hide the third.
	/// </summary>
	static Menu StartMenu()
	{
		Application.LoadLevel("menu");
		Menu menu = Ui.Make<Menu>();
		menu.levelInfo = J14_LevelMapTests.LevelInfo();
		menu.levelInfo.goalImages = new[] { Ui.Make<Image>(menu.levelInfo), Ui.Make<Image>(menu.levelInfo), Ui.Make<Image>(menu.levelInfo) };
		return Ui.Live(menu);
	}

	[Fact]
	public void J02_MenuStartStartsEveryServiceAndShowsTheLevelsGoals()
	{
		// Energy 3 of 5, the next point due ten minutes ago.
		Ui.Save(f =>
		{
			f.SetInt(_TEMP_Progress.energyName + EnergySystem.energyKey, 3);
			f.SetDateTime(_TEMP_Progress.energyName + EnergySystem.rechargeKey, DateTime.UtcNow.AddMinutes(-10));
		});
		// Restart makes the game read the file just written, as a new program run would.
		Restart();
		Menu menu = null;
		// Ui.Log gathers the log of the menu start, the persistent elements and three frames, so
		// the asserts below can check what started.
		string log = Ui.Log(() => { menu = StartMenu(); Ui.Persistent(); Ui.Step(3); });

		Assert.Contains("startSession", log);
		Assert.DoesNotContain("Level data updated", log); // it waits for the server's file
		Assert.True(GRInAppPurchase.itemsLoaded);
		Assert.Equal("GOLD_4", SZ3IAP.gold[4].id);
		Assert.True(GRAds.videoAvailable && Heyzap.HZInterstitialAd.isAvailable("StartUp"));
		Assert.True(GRFacebook.initialized && GRCognito.available);
		Assert.All(DailyLevelManager.dailyLevels, l => Assert.Contains(l, _TEMP_Progress.levelsDirectory.singleLevels));
		// One point comes back: the recharge due ten minutes ago lifts 3 to 4, not to the maximum
		// of 5.
		Assert.Equal(4, _TEMP_Progress.energy.energy);

		// Level 2 has a zombie goal and a puppy goal.
		menu.ShowLevelInfo(_TEMP_Progress.levelsDirectory.levels[1]);
		Assert.Equal(new[] { true, true, false }, menu.levelInfo.goalImages.Select(i => i.gameObject.activeSelf));
		menu.levelInfo.Play();
		Assert.Equal("game", Application.loadedLevelName);
		// Play leaves LevelConfig.levelId at the shown level's id, which is 2 for levels[1].
		Assert.Equal(2, LevelConfig.levelId);
	}

	[Fact]
	public void J02_GameStartBuildsTheLevelLevelConfigNames()
	{
		// The level id is set before the game scene loads and before the LevelManager's first
		// frame builds level 1 from it; the HUD parts are wired by hand so that frame finds them.
		LevelConfig.levelId = 1;
		Application.LoadLevel("game");
		LevelManager m = new GameObject("level").AddComponent<LevelManager>();
		m.hud = new GameObject("hud").AddComponent<UIHud>();
		m.hud.points = m.hud.gameObject.AddComponent<UIPointManager>();
		m.hud.roulette = new GameObject("roulette").AddComponent<UIBonusRoulette>();
		m.hud.roulette.itemPrefab = new GameObject("item").AddComponent<UIBonusItem>();
		m.hud.roulette.itemParent = new GameObject("items").transform;
		m.hud.shots = new GameObject("shots").AddComponent<UIShotCounter>();
		m.hud.shots.bulletPrefab = new GameObject("bullet").transform;
		UIStarDisplay stars = Ui.Make<UIStarDisplay>();
		stars.imageBar = Ui.Make<Image>(stars);
		stars.star_0 = J27_HudTests.Star(stars);
		stars.star_1 = J27_HudTests.Star(stars);
		stars.star_2 = J27_HudTests.Star(stars);
		m.hud.stars = Ui.Live(stars);
		Frames(1);

		Assert.Equal(110, m.grid.width);
		// Each grid space whose orientation is not None yields one DestructibleBlock.
		Assert.Equal(m.grid.gridSpaces.Count(o => o != GridSpaceOrientation.None), UnityEngine.Object.FindObjectsOfType<DestructibleBlock>().Length);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "fences" && t.childCount > 0);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "foliage");

		Assert.Equal("Zombie", m.zombieGoals.Single().settings.displayName);
		Assert.Equal(6, m.zombieGoals[0].remaining);
		Assert.Equal(3, m.pathPoints.Length);
		Assert.Equal(m.pathPoints[0].movePoints[0].position - new Vector3(0f, 1f, 0f), UnityEngine.Object.FindObjectsOfType<CharacterMover>().Single().transform.position);
		Assert.Equal(1, m.levelGoals.Single().count);
		Assert.Equal(8, m.shotsRemaining);
		Assert.Same(LevelItemSettings.settings.defaultBonusSettings, m.bonusSettings);
		Assert.Equal(4, m.hud.roulette.itemParent.childCount);
		Assert.Equal(8, m.hud.shots.transform.childCount);

		// A bonus of 2 points for all zombies: a fifth of the way to the first star at 10.
		m.bonusSettings.items[1].item.GetData(m).Select(m, Vector3.zero);
		Frames(30);
		// Worked: 2 points of 10 is 0.2 of the way to the first star, and the bar gives that star
		// about a third, so 0.2 × 0.33 ≈ 0.066.
		Assert.Equal(0.2f * 0.33f, stars.imageBar.fillAmount, 3);

		// Level 1 asks for 12 zombies over 5 segments: 2 in the first, on its spawn cells.
		Assert.Equal(55, m.spawnManager.settings.width);
		GRList<Zombie> z = m.spawnManager.spawnedZombies;
		Assert.Equal(2, z.Count);
		Assert.All(z, s => Assert.Same(s, m.spawnManager.zombies[s.point.x, s.point.y]));
		// With a settings width of 55 over 5 segments, each segment spans 11 columns, so both
		// first spawns sit at x 0 to 10 on row 2, each stored at its own cell of the zombies grid.
		Assert.All(z, s => Assert.True(s.point.x < 11 && s.point.y == 2));
	}

	[Fact]
	public void PauseAndQuitSaveTheEnergyAndAReloadedMenuStartsNothingAgain()
	{
		// After a first menu start, energy goes from 5 to 4 and the program pauses; a menu loaded
		// again in the same run must not log startSession, and the pause must have saved the 4.
		StartMenu();
		Ui.Step(1);
		_TEMP_Progress.energy.Use();
		EngineHost.Pause(true);
		string log = Ui.Log(() => { StartMenu(); Ui.Step(1); });
		Assert.DoesNotContain("startSession", log);
		Restart();
		Assert.Equal(4, _TEMP_Progress.energy.energy);

		StartMenu();
		_TEMP_Progress.energy.Use();
		// Quit saves too: 4 less one more point leaves 3 after Restart.
		EngineHost.Quit();
		Restart();
		Assert.Equal(3, _TEMP_Progress.energy.energy);
	}
}
