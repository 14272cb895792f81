/*
 * Runs the level-end offers against saved progress and the test store hooks. The continue screen
 * prices an incrementally priced gold item. When gold is short it opens the shop, and otherwise it
 * charges once and calls back a step later. Declining near the goal can drop a crate, and the
 * screen then waits for the crate to close. Rewind and last-stand screens are also checked for
 * cost and callback timing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J28_LevelEndOfferTests : GameTest
{
	/// <summary>
	/// Sets up the close button, cost text and icon the continue screen uses, then makes it live.
	/// </summary>
	static UIContinueScreen ContinueScreen()
	{
		UIContinueScreen s = Ui.Make<UIContinueScreen>();
		s.closeButton = Ui.Make<Button>(s);
		s.cost = Ui.Make<Text>(s);
		s.icon = Ui.Go(s);
		return Ui.Live(s);
	}

	[Fact]
	public void J28_ContinueOpensShopWhenShortThenChargesGrowingPriceAndCallsBackOnce()
	{
		Ui.Save(f => f.SetBool(SZ3ProgressData.unlockedContinueKey, true));
		Restart();
		GoogleIAB.testAddProduct("gold_0", "100 Gold", "", 990000, "USD");
		SZ3IAP.Initialize();
		UIPersistentElements ui = Ui.Persistent();
		UIContinueScreen screen = ContinueScreen();
		Currency gold = _TEMP_Progress.progress.gold;
		int purchased = 0;
		// With a base of 30, a step of 15 and 2 as the second argument, the cost shows 60.
		screen.Show(new IncrementalCurrencyItem(gold, 30, 15, "Continue"), 2, 0.5f, () => purchased++, null);
		Assert.Equal("60", screen.cost.text);
		Ui.Step(2);

		// Gold is 50, short of 60, so Purchase opens the shop for the missing amount instead of
		// charging. The screen stays open and gold is untouched.
		screen.Purchase();
		Assert.True(ui.iapMenu.visible);
		Assert.Equal("continue", SZ3IAP.iapPath);
		Assert.Equal(60, SZ3IAP.iapAmount);
		Assert.True(screen.visible);
		Assert.Equal(50, gold.amount);
		// The shop lists the gold pack the store has, then the freebies not yet taken.
		Assert.Equal(new[] { "GOLD_0", "FACEBOOK", "TWITTER" }, ui.iapMenu.storeList.items.ConvertAll(i => i.id));

		GoogleIAB.testAllowPayment(true);
		ui.iapMenu.storeList.GetComponentsInChildren<UIStoreListElement>()[0].Purchase();
		Ui.Step(4);
		// The 100 gold pack lifts gold from 50 to 150.
		Assert.Equal(150, gold.amount);
		ui.iapMenu.Close();

		screen.Purchase();
		screen.Purchase();
		// Only one of the two Purchase calls charges: 150 - 60 = 90, and the screen closes.
		Assert.Equal(90, gold.amount);
		Assert.False(screen.visible);
		Assert.Equal(0, purchased);
		Ui.Step();
		// The purchase callback comes one step after the charge, not during Purchase.
		Assert.Equal(1, purchased);
	}

	[Fact]
	public void DeclineShortOfGoldNearTheGoalWaitsForTheDroppedCrate()
	{
		Ui.Save(f => f.SetBool(SZ3ProgressData.unlockedContinueKey, true));
		Restart();
		UIPersistentElements ui = Ui.Persistent();
		UIContinueScreen screen = ContinueScreen();
		Currency gold = _TEMP_Progress.progress.gold;
		IncrementalCurrencyItem item = new IncrementalCurrencyItem(gold, 100, 15, "Continue");
		int declined = 0;
		// The drop is a coin toss; without a crate the screen closes at once.
		for (int i = 0; i < 60 && !ui.cratePopup.visible; i++)
		{
			// Each try without a crate counts a decline, so closedBefore counts those earlier
			// tries.
			screen.Show(item, 0, 0.95f, null, () => declined++);
			screen.Close();
			Ui.Step();
		}
		int closedBefore = declined;
		Assert.True(ui.cratePopup.visible);
		Assert.Equal("50", ui.cratePopup.gold.text);
		Assert.Equal(100, gold.amount);
		// While the crate popup is up, the continue screen stays open and its decline is held
		// back.
		Assert.True(screen.visible);

		ui.cratePopup.Close();
		Ui.Step(20);
		Assert.False(screen.visible);
		// Closing the crate lets the screen close and fires exactly one more decline.
		Assert.Equal(closedBefore + 1, declined);
	}

	[Fact]
	public void RewindIsFreeUntilUnlockedAndLastStandCallsBackAfterItsExit()
	{
		UIRewind rewind = Ui.Make<UIRewind>();
		rewind.closeButton = Ui.Make<Button>(rewind);
		rewind.cost = Ui.Make<Text>(rewind);
		rewind.icon = Ui.Go(rewind);
		int rewound = 0;
		Ui.Live(rewind).Show(new CurrencyItem(_TEMP_Progress.progress.gold, 500, "Rewind"), () => rewound++, null);
		// The close button is hidden, so this offer can't be skipped.
		Assert.False(rewind.closeButton.gameObject.activeSelf);
		rewind.Purchase();
		Ui.Step();
		// A 500 gold rewind goes through while gold stays at 50, so it is free.
		Assert.Equal(1, rewound);
		Assert.Equal(50, _TEMP_Progress.progress.gold.amount);

		UILastStand stand = Ui.Make<UILastStand>();
		stand.lastText = Ui.Make<RectTransform>(stand);
		stand.standText = Ui.Make<RectTransform>(stand);
		stand.lastStartSettings = stand.standStartSettings = new GoKitLiteRectSettings { position = true, anchoredPosition = new Vector2(0, 500) };
		stand.lastEndSettings = stand.standEndSettings = new GoKitLiteRectSettings { position = true, anchoredPosition = new Vector2(0, -500) };
		stand.lastEnterSettings = stand.lastExitSettings = stand.standEnterSettings = stand.standExitSettings = new SerializedGoKitSettings();
		stand.framing = Ui.Panel();
		stand.description = Ui.Panel();
		Ui.Live(stand);
		// Going live snaps the text to its start position before any tween.
		Assert.Equal(new Vector2(0, 500), stand.standText.anchoredPosition);
		int done = 0;
		stand.LastStand(() => done++);
		Ui.Step(8);
		Assert.Equal(Vector2.zero, stand.standText.anchoredPosition);
		Assert.True(stand.framing.visible);
		// Mid-way, the text sits at the centre with the framing shown, and the callback has not
		// run yet.
		Assert.Equal(0, done);
		Ui.Step(15);
		Assert.Equal(new Vector2(0, -500), stand.standText.anchoredPosition);
		Assert.False(stand.framing.visible);
		// The callback runs only after the exit tween has carried the text to its end position and
		// hidden the framing.
		Assert.Equal(1, done);
	}
}
