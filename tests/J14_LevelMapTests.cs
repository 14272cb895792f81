/*
 * Builds menu UI by hand to test the level map, friend lists, the request-lives panel and a
 * powerup purchase. Ui.Make parents each new object under an existing component, so children of an
 * inactive root stay dormant until Ui.Live activates the root and Awake runs across the whole
 * tree. Ui.Save edits the saved progress file for the next Restart, and Ui.Step advances the
 * engine at 30 frames a second. LevelInfo and LevelButton assemble the level panel and button
 * prefab.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>UI building for the G6 tests: objects start inactive so fields are set before Awake.</summary>
static class Ui
{
	public static T Make<T>(Component parent = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.AddComponent<RectTransform>();
		if (parent == null)
			go.SetActive(false);
		else
			go.transform.SetParent(parent.transform, false);
		// Make<RectTransform> returns the transform added above instead of adding a second one.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>
	/// Go gives a plain child object for fields that are only shown or hidden.
	/// </summary>
	public static GameObject Go(Component parent) { return Make<RectTransform>(parent).gameObject; }

	public static T Live<T>(T c) where T : Component
	{
		c.gameObject.SetActive(true);
		return c;
	}

	/// <summary>
	/// Panel returns an active, parentless TweenVisible, used for dim backgrounds.
	/// </summary>
	public static TweenVisible Panel() { return Live(Make<TweenVisible>()); }

	/// <summary>
	/// The menu, store list and crate popup sit under one inactive root that is activated last. The
	/// row prefab has no parent, so it stays inactive.
	/// </summary>
	public static UIPersistentElements Persistent()
	{
		UIPersistentElements p = Make<UIPersistentElements>();
		p.iapMenu = Make<UIIAPMenu>(p);
		p.iapMenu.backgroundDim = Panel();
		p.iapMenu.storeList = Make<UIList<StoreItem>>(p);
		UIStoreListElement row = Make<UIStoreListElement>();
		row.title = Make<Text>(row);
		row.buyText = Make<Text>(row);
		row.icon = Make<Image>(row);
		p.iapMenu.storeList.elementPrefab = row.gameObject;
		p.cratePopup = Make<UICratePopup>(p);
		p.cratePopup.gold = Make<Text>(p.cratePopup);
		return Live(p);
	}

	public static void Step(int n = 15)
	{
		for (int i = 0; i < n; i++)
			EngineHost.Step(1f / 30f);
	}

	/// <summary>Changes the saved progress, for the next run (Restart) to find.</summary>
	public static void Save(Action<ObfuscatedFile> change)
	{
		// The file is opened by the progress file name, changed and saved, so a later Restart
		// loads it.
		ObfuscatedFile f = new ObfuscatedFile(_TEMP_Progress.fileName);
		change(f);
		f.Save();
	}

	/// <summary>What the action logs (the plug-in stand-ins log their calls).</summary>
	public static string Log(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(old); }
		return log.ToString();
	}
}

public class J14_LevelMapTests : GameTest
{
	/// <summary>
	/// Each field the level panel uses gets a child before Live.
	/// </summary>
	internal static UILevelInfo LevelInfo()
	{
		UILevelInfo info = Ui.Make<UILevelInfo>();
		info.gameObject.AddComponent<Image>();
		info.levelNameDisplay = Ui.Make<Text>(info);
		info.goalImages = new Image[0];
		info.backgroundDim = Ui.Panel();
		info.scoreList = Ui.Make<UIScoreList>(info);
		info.scoreList.noFriendsMessage = Ui.Go(info);
		info.inviteButton = Ui.Go(info);
		info.loginButton = Ui.Go(info);
		info.weaponImage = Ui.Make<Image>(info);
		return Ui.Live(info);
	}

	static UILevelButton LevelButton()
	{
		UILevelButton b = Ui.Make<UILevelButton>();
		b.gameObject.AddComponent<Image>();
		b.gameObject.AddComponent<Button>();
		b.text = Ui.Make<Text>(b);
		b.star0 = Ui.Go(b);
		b.star1 = Ui.Go(b);
		b.star2 = Ui.Go(b);
		// The button comes back inactive, as a prefab, but its spiralPrefab is made active.
		b.spiralPrefab = Ui.Live(Ui.Make<RectTransform>());
		return b;
	}

	[Fact]
	public void J14_LayoutOpensLevelsByProgressAndPlayLoadsTheGame()
	{
		// Current level index 2, already seen, is the third level. Levels 1 to 3 open and level 4
		// stays locked.
		Ui.Save(f => { f.SetInt(SZ3ProgressData.currentLevelKey, 2); f.SetInt(_TEMP_Progress.lastSeenCurrentLevelKey, 2); });
		Restart();
		LevelInfo[] levels = _TEMP_Progress.levelsDirectory.levels;
		// A score of 1 gives the first button its third star, while level 2's zero score shows no
		// stars.
		levels[0].score = 1f;

		Menu menu = Ui.Make<Menu>();
		menu.levelInfo = LevelInfo();
		UIGateButton gate = Ui.Make<UIGateButton>();
		gate.lockIcon = Ui.Go(gate);
		UILevelLayout layout = Ui.Make<UILevelLayout>();
		layout.manager = Ui.Live(menu);
		layout.levelButton = Ui.Live(LevelButton());
		layout.gateButton = Ui.Live(gate);
		LevelPathSegmentPointType L = LevelPathSegmentPointType.LEVEL, G = LevelPathSegmentPointType.GATE;
		// One segment starting at level 1 with points L, L, L, G, L places buttons 1 to 3, then a
		// gate, then button 4.
		layout.segments = new[] { new LevelPathSegment { start = 1, points = Array.ConvertAll(new[] { L, L, L, G, L }, t => new LevelPathSegmentPoint(Vector2.zero, t)) } };
		Ui.Live(layout);
		Ui.Step(1);

		UILevelButton[] buttons = layout.GetComponentsInChildren<UILevelButton>();
		// Buttons are sorted by label before comparing. Ordinal order matches numeric order only
		// while labels are single digits.
		Array.Sort(buttons, (a, b) => string.CompareOrdinal(a.text.text, b.text.text));
		Assert.Equal(new[] { "1", "2", "3", "4" }, Array.ConvertAll(buttons, b => b.text.text));
		Assert.Equal(new[] { true, true, true, false }, Array.ConvertAll(buttons, b => b.GetComponent<Button>().interactable));
		Assert.True(buttons[0].star2.activeSelf);
		Assert.False(buttons[1].star0.activeSelf);
		// The gate before level 4 stays locked while level 3 is the current one.
		Assert.True(layout.GetComponentsInChildren<UIGateButton>()[0].lockIcon.activeSelf);

		// Clicking locked level 4 opens nothing. Level 2 opens the info panel with its name.
		buttons[3].OnPointerClick(null);
		Assert.False(menu.levelInfo.visible);
		buttons[1].OnPointerClick(null);
		Assert.True(menu.levelInfo.visible);
		Assert.EndsWith(" 2", menu.levelInfo.levelNameDisplay.text);

		// Fifteen frames pass before Play, which loads the "game" scene with level 2's id.
		Ui.Step();
		menu.levelInfo.Play();
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Equal(levels[1].levelId, LevelConfig.levelId);
	}

	static SZ3FacebookUser User(string name)
	{
		return new SZ3FacebookUser(new Dictionary<string, object> { { "id", name }, { "first_name", name } });
	}

	[Fact]
	public void ListKeepsItsListReusesRowsAndHidesExtras()
	{
		UIStarsList list = Ui.Make<UIStarsList>();
		UIStarListElement row = Ui.Make<UIStarListElement>();
		row.userImage = Ui.Make<Image>(row);
		row.userName = Ui.Make<Text>(row);
		row.stars = Ui.Make<Text>(row);
		list.elementPrefab = row.gameObject;
		Ui.Live(list);
		Ui.Step(1);
		// A friend with 0 stars is left out and the rest are sorted by stars, so 3, 0 and 7 give
		// two rows: 7, then 3.
		SZ3Friends.Refresh(new List<SZ3UserInfo> { Friend("Ann", 3), Friend("Bob", 0), Friend("Cy", 7) });
		UIStarListElement[] rows = list.GetComponentsInChildren<UIStarListElement>();
		Assert.Equal(new[] { "1. Cy", "2. Ann" }, Array.ConvertAll(rows, r => r.userName.text));
		Assert.Equal("7", rows[0].stars.text);

		// One friend reuses the first row and hides the second rather than destroying it, so the
		// list keeps two children.
		SZ3Friends.Refresh(new List<SZ3UserInfo> { Friend("Dee", 1) });
		Assert.Equal("1. Dee", rows[0].userName.text);
		Assert.False(rows[1].gameObject.activeSelf);
		Assert.Equal(2, list.transform.childCount);
	}

	static SZ3UserInfo Friend(string name, int stars)
	{
		return new SZ3UserInfo(User(name), new SZ3PlayerScores(), stars);
	}

	[Fact]
	public void RequestLivesStartsWithEveryFriendSelected()
	{
		SZ3Facebook.Initialize();
		// Friends are added directly, without a login.
		SZ3Facebook.facebookFriends.AddRange(new[] { User("Ann"), User("Bob") });
		UIRequestLives panel = Ui.Make<UIRequestLives>();
		panel.requestDisplay = Ui.Go(panel);
		panel.inviteDisplay = Ui.Go(panel);
		panel.sendButton = Ui.Make<Button>(panel);
		panel.selectAll = Ui.Make<Toggle>(panel);
		UIFriendSelectorList list = panel.friendsList = Ui.Make<UIFriendSelectorList>(panel);
		list.selectAll = panel.selectAll;
		UIFriendSelectorListElement row = Ui.Make<UIFriendSelectorListElement>();
		row.selected = Ui.Make<Toggle>(row);
		row.user = Ui.Make<UIFacebookUser>(row);
		row.user.userImage = Ui.Make<Image>(row);
		row.user.userName = Ui.Make<Text>(row);
		list.elementPrefab = row.gameObject;
		Ui.Live(panel);
		Ui.Step(1);
		// Before Show no friend is selected, so send is disabled.
		Assert.False(panel.sendButton.interactable);

		// Show selects every friend. Unticking one row leaves the other selected, and clearing
		// selectAll unselects all and disables send again.
		panel.Show();
		Ui.Step(2);
		Assert.Equal(2, list.GetSelectedFriendCount());
		Assert.True(panel.sendButton.interactable);
		list.GetComponentsInChildren<UIFriendSelectorListElement>()[0].selected.isOn = false;
		Assert.Equal("Bob", list.GetSelectedUsers()[0].firstName);
		Assert.Equal(1, list.GetSelectedFriendCount());
		panel.selectAll.isOn = false;
		Ui.Step(2);
		Assert.Equal(0, list.GetSelectedFriendCount());
		Assert.False(panel.sendButton.interactable);
	}

	[Fact]
	public void PowerupPurchaseOpensTheShopWhenShort()
	{
		SZ3IAP.Initialize();
		UIPersistentElements ui = Ui.Persistent();
		UIPurchaseScreen screen = Ui.Make<UIPurchaseScreen>();
		screen.powerupName = Ui.Make<Text>(screen);
		screen.description = Ui.Make<Text>(screen);
		screen.cost = Ui.Make<Text>(screen);
		screen.amount = Ui.Make<Text>(screen);
		UILevelInfo info = LevelInfo();
		info.purchaseScreen = Ui.Live(screen);
		Currency gold = _TEMP_Progress.progress.gold;
		// Gold starts at 50, short of the 80 cost. The first Purchase opens the IAP menu over the
		// screen with path "powerup". After 130 more, one purchase adds 3 nukes and takes 80,
		// leaving 100.
		CollectablePowerup nuke = new CollectablePowerup("Clears the street", new UnsavedFile(new Dictionary<string, string>()), "nuke", 0, 3, gold, 80, "Nuke");

		info.ShowPurchaseWindow(nuke);
		Assert.Equal("80", screen.cost.text);
		screen.Purchase();
		Assert.True(ui.iapMenu.visible && screen.visible);
		Assert.Equal("powerup", SZ3IAP.iapPath);
		Assert.Equal(0, nuke.amount);
		gold.Give(130);
		screen.Purchase();
		// A second click while the offer hides buys nothing more.
		screen.Purchase();
		Assert.Equal(3, nuke.amount);
		Assert.Equal(100, gold.amount);
		Assert.False(screen.visible);
	}
}
