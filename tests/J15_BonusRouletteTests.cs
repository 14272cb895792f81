/*
 * Tests the bonus roulette and the bonus items it offers from a LevelManager's goals and shots.
 * Goal loads the zombie goal settings from Resources with a target. Level builds a manager with
 * the default bonus settings, a HUD and starting shots. Roulette wires a UIBonusRoulette to an
 * item prefab with text, count and a marker offset. Initialize takes the level before Show, which
 * fills the items from the bonus settings and stops time until a pick is applied.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J15_BonusRouletteTests : GameTest
{
	static ZombieGoal Goal(int target)
	{
		return new ZombieGoal(Resources.Load("ZombieGoals/Zombie") as ZombieGoalSettings, target);
	}

	static LevelManager Level(int shots, params ZombieGoal[] goals)
	{
		LevelManager m = new GameObject("level").AddComponent<LevelManager>();
		m.bonusSettings = LevelItemSettings.settings.defaultBonusSettings;
		m.zombieGoals = goals;
		m.hud = new GameObject("hud").AddComponent<UIHud>();
		m.hud.points = m.hud.gameObject.AddComponent<UIPointManager>();
		m.AddShots(shots);
		return m;
	}

	static UIBonusRoulette Roulette()
	{
		UIBonusItem item = new GameObject("item").AddComponent<UIBonusItem>();
		item.text = new GameObject("text").AddComponent<Text>();
		item.count = new GameObject("count").AddComponent<Text>();
		item.text.transform.SetParent(item.transform, false);
		item.count.transform.SetParent(item.transform, false);
		// This local offset is where the marker is placed on an item.
		item.markerPosition = new Vector3(0f, 1f, 0f);

		UIBonusRoulette r = new GameObject("roulette").AddComponent<UIBonusRoulette>();
		r.itemPrefab = item;
		r.itemParent = new GameObject("items").transform;
		r.marker = new GameObject("marker").transform;
		return r;
	}

	[Fact]
	public void J15_RouletteOffersItemsPausesTimeAndAppliesOnePick()
	{
		ZombieGoal goal = Goal(5);
		LevelManager m = Level(3, goal);
		UIBonusRoulette r = Roulette();
		r.Initialize(m);
		Assert.False(r.shown);

		r.Show();
		Assert.True(r.shown);
		Assert.Equal(0f, Time.timeScale);
		UIBonusItem[] items = r.itemParent.GetComponentsInChildren<UIBonusItem>();
		Assert.Equal(new[] { "More shots", "Points for all zombies", "Zombie points", "Zombie points" }, System.Array.ConvertAll(items, i => i.text.text));
		// Shots 2, ALL a flat 2, MOSTNEEDED 5 needed - 1, LEASTNEEDED a flat 3.
		Assert.Equal(new[] { "x2", "x2", "x4", "x3" }, System.Array.ConvertAll(items, i => i.count.text));

		// A press at the origin followed by UpdateInput starts the spin. Time stays stopped
		// through forty 0.1 frames, then runs again with the roulette hidden after thirty more.
		EngineHost.SetPointer(Vector2.zero, true);
		Frames(1);
		r.UpdateInput();
		Frames(40, 0.1f);
		Assert.Equal(0f, Time.timeScale);
		Frames(30, 0.1f);

		Assert.False(r.shown);
		Assert.Equal(1f, Time.timeScale);
		// Exactly one item applied: 2 shots, or the points one of the others showed.
		int shots = m.shotsRemaining - 3;
		Assert.True(shots == 2 ? goal.count == 0 : shots == 0 && System.Array.IndexOf(new[] { 2, 4, 3 }, goal.count) >= 0);
	}

	[Fact]
	public void MarkerSitsAtTheItemsOffsetUnderAScaledCanvas()
	{
		UIBonusRoulette r = Roulette();
		// Doubling the parent's scale turns the local offset (0,1,0) into world (0,2,0).
		r.itemParent.localScale = new Vector3(2f, 2f, 1f);
		r.Initialize(Level(3, Goal(5)));
		r.Show();
		r.itemParent.GetComponentsInChildren<UIBonusItem>()[0].PlaceMarker(r.marker);
		Assert.Equal(new Vector3(0f, 2f, 0f), r.marker.position);
	}

	[Fact]
	public void ItemsFollowGoalsAndShotsLeft()
	{
		// One goal is met at 2 of 2, one needs 9, one needs 1, and no shots are left.
		ZombieGoal met = Goal(2);
		met.count = 2;
		ZombieGoal most = Goal(9);
		ZombieGoal least = Goal(1);
		LevelManager m = Level(0, met, most, least);
		BonusItemData[] d = m.bonusSettings.GetData(m);

		// Out of shots, ALL is replaced by more shots.
		Assert.Equal("More shots", d[1].itemName);
		// MOSTNEEDED picks goal 1, which needs 9, and offers 9 - 1 = 8.
		Assert.Equal(1, d[2].index);
		Assert.Equal(8, d[2].count);
		// LEASTNEEDED takes the smallest remaining, a met goal's 0; a met goal gets bonusCount.
		Assert.Equal(0, d[3].index);
		Assert.Equal(2, d[3].count);

		// Selecting adds the count to the goal, and the shots item adds 2 to zero shots.
		d[2].Select(m, Vector3.zero);
		Assert.Equal(8, most.count);
		d[0].Select(m, Vector3.zero);
		Assert.Equal(2, m.shotsRemaining);

		// The offset falls back to one less than needed, then to what is needed.
		BonusPoints mostNeeded = (BonusPoints)m.bonusSettings.items[2].item;
		// With countValue -9 the offset has no positive value, so it falls back to 9 - 1 = 8. At 8
		// of 9, 1 - 1 is 0 as well, so the 1 still needed is given.
		mostNeeded.countValue = -9;
		most.count = 0;
		Assert.Equal(8, mostNeeded.GetData(m).count);
		most.count = 8;
		Assert.Equal(1, mostNeeded.GetData(m).count);

		// ALL gives every goal the count sized by the one needing most.
		met.count = most.count = least.count = 0;
		BonusItemData all = ((BonusPoints)m.bonusSettings.items[1].item).GetData(m);
		all.Select(m, Vector3.zero);
		Assert.Equal(new[] { 2, 2, 2 }, new[] { met.count, most.count, least.count });
	}
}
