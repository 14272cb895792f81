// The engine's part of a run, and no more: builds the menu scene's objects, runs frames, plays
// level 1 from the level info panel, builds the game scene's objects once "game" is loaded and runs
// frames. What shows is what the game and the stand-ins log.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static int Main()
	{
		// An unset or empty PERSISTENT_DATA_PATH is pointed at a game-example folder under the
		// system temp path; a value already set is kept.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")))
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-example"));

		Console.WriteLine("== menu scene");
		// The scene is loaded before any object is built, so the objects made next belong to it.
		Application.LoadLevel("menu");
		// Make leaves a parentless object inactive, so the menu's panel is assigned before it goes
		// live.
		Menu menu = Make<Menu>(null);
		menu.levelInfo = LevelInfoPanel();
		Live(menu);
		// Both roots go live only after every field they hold has been filled in.
		Live(PersistentElements());
		// Three seconds at 30 frames a second run 90 steps of one thirtieth of a second each.
		Run(3f);
		Console.WriteLine("Store items loaded: " + GRInAppPurchase.itemsLoaded + ", video ad available: " + GRAds.videoAvailable
			+ ", Facebook initialized: " + GRFacebook.initialized + ", Cognito: " + GRCognito.available
			+ ", energy: " + _TEMP_Progress.energy.energy + "/" + _TEMP_Progress.energy.maxEnergy);

		Console.WriteLine("== level info for level 1");
		menu.ShowLevelInfo(_TEMP_Progress.levelsDirectory.levels[0]);
		Run(1f);
		Console.WriteLine("Panel shown: " + menu.levelInfo.visible + ", " + menu.levelInfo.levelNameDisplay.text);
		menu.levelInfo.Play();

		// Play only leads on when the loaded level is then named "game"; otherwise the run goes
		// straight to done.
		if (Application.loadedLevelName == "game")
		{
			Console.WriteLine("== game scene, level " + LevelConfig.levelId);
			LevelManager level = Make<LevelManager>(null);
			level.hud = Make<UIHud>(null);
			// The point manager sits on the HUD's own object rather than a child of it.
			level.hud.points = level.hud.gameObject.AddComponent<UIPointManager>();
			level.hud.roulette = Roulette(level.hud);
			level.hud.shots = Make<UIShotCounter>(level.hud);
			level.hud.shots.bulletPrefab = new GameObject("bullet").transform;
			level.hud.stars = StarDisplay(level.hud);
			// The HUD goes live before the level, and its children follow it because they sit
			// under it.
			Live(level.hud);
			Live(level);
			Run(3f);
			Console.WriteLine("HUD: " + level.hud.shots.transform.childCount + " shots shown, "
				+ level.hud.roulette.itemParent.childCount + " roulette items, star bar at " + level.hud.stars.imageBar.fillAmount);
		}
		Console.WriteLine("== done");
		return 0;
	}

	static void Run(float seconds)
	{
		// The frame count is truncated, so 1 second gives 30 frames and 0.05 seconds gives 1, not
		// 1.5.
		int frames = (int)(seconds * 30f);
		for (int i = 0; i < frames; i++)
			EngineHost.Step(1f / 30f);
		Console.WriteLine("(" + frames + " frames, " + Time.realtimeSinceStartup.ToString("0.0") + " s)");
	}

	// UI objects start inactive so their fields are set before Awake.
	static T Make<T>(Component parent) where T : Component
	{
		// The object is named after T and always gets a RectTransform; with a parent it is placed
		// under it keeping its local values, without one it starts inactive.
		GameObject go = new GameObject(typeof(T).Name);
		go.AddComponent<RectTransform>();
		if (parent == null)
			go.SetActive(false);
		else
			go.transform.SetParent(parent.transform, false);
		// An existing T is returned instead of adding a second, so Make<RectTransform> hands back
		// the one just added.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static GameObject Go(Component parent)
	{
		return Make<RectTransform>(parent).gameObject;
	}

	/// <summary>
	/// Returns the same component, so it can wrap a Make call in place.
	/// </summary>
	static T Live<T>(T c) where T : Component
	{
		c.gameObject.SetActive(true);
		return c;
	}

	static UILevelInfo LevelInfoPanel()
	{
		UILevelInfo info = Make<UILevelInfo>(null);
		info.gameObject.AddComponent<Image>();
		info.levelNameDisplay = Make<Text>(info);
		info.goalImages = new[] { Make<Image>(info), Make<Image>(info), Make<Image>(info) };
		// The background dim has no parent, so it is a separate root that has to be made live on
		// its own.
		info.backgroundDim = Live(Make<TweenVisible>(null));
		info.scoreList = Make<UIScoreList>(info);
		info.scoreList.noFriendsMessage = Go(info);
		info.inviteButton = Go(info);
		info.loginButton = Go(info);
		info.weaponImage = Make<Image>(info);
		return Live(info);
	}

	static UIBonusRoulette Roulette(Component hud)
	{
		UIBonusRoulette r = Make<UIBonusRoulette>(hud);
		// The item prefab is parentless and so stays inactive, with its two texts as children.
		UIBonusItem item = Make<UIBonusItem>(null);
		item.text = Make<Text>(item);
		item.count = Make<Text>(item);
		r.itemPrefab = item;
		r.itemParent = Make<RectTransform>(r).transform;
		r.marker = Make<RectTransform>(r).transform;
		return r;
	}

	static UIStarDisplay StarDisplay(Component hud)
	{
		UIStarDisplay display = Make<UIStarDisplay>(hud);
		display.imageBar = Make<Image>(display);
		UIStar[] stars = new UIStar[3];
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i] = Make<UIStar>(display);
			stars[i].inactiveIcon = Go(stars[i]);
			stars[i].activeIcon = Go(stars[i]);
			stars[i].unlockEffect = Make<RectTransform>(stars[i]);
		}
		display.star_0 = stars[0];
		display.star_1 = stars[1];
		display.star_2 = stars[2];
		return display;
	}

	static UIPersistentElements PersistentElements()
	{
		UIPersistentElements p = Make<UIPersistentElements>(null);
		p.iapMenu = Make<UIIAPMenu>(p);
		p.iapMenu.backgroundDim = Live(Make<TweenVisible>(null));
		p.iapMenu.storeList = Make<UIList<StoreItem>>(p);
		// The store row is likewise a parentless inactive template, and only its object is handed
		// to the list.
		UIStoreListElement row = Make<UIStoreListElement>(null);
		row.title = Make<Text>(row);
		row.buyText = Make<Text>(row);
		row.icon = Make<Image>(row);
		p.iapMenu.storeList.elementPrefab = row.gameObject;
		p.cratePopup = Make<UICratePopup>(p);
		p.cratePopup.gold = Make<Text>(p.cratePopup);
		return p;
	}
}
