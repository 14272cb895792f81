/*
 * Energy tests. They cover energy and recharge times that persist across Restart, a recharge time
 * that passed while the program was closed, refills bought with gold or given free, and the energy
 * popup. Popup builds a UIEnergyPopup with its display, buttons and toggle set. Each test calls
 * the game's methods directly and steps frames when the display must update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J04_EnergyTests : GameTest
{
	[Fact]
	public void J04_EnergyUsedStaysUsedAcrossRestartAndRecharges()
	{
		EnergySystem energy = _TEMP_Progress.energy;
		Assert.True(energy.energyFull);
		Assert.True(energy.Use());
		// As the menu does when the program is paused.
		energy.Save();

		Restart();
		energy = _TEMP_Progress.energy;
		Assert.Equal(_TEMP_Progress.maxEnergy - 1, energy.energy);
		// One use starts the recharge: the saved timer is more than a second and at most a full
		// recharge period.
		Assert.InRange(energy.rechargeTimer.TotalSeconds, 1, _TEMP_Progress.energyRechargeSeconds);
		energy.Update();
		Assert.False(energy.energyFull);

		// A recharge time that passed while the program was closed gives the energy back.
		new ObfuscatedFile(_TEMP_Progress.fileName).SetDateTime(_TEMP_Progress.energyName + EnergySystem.rechargeKey, DateTime.UtcNow.AddSeconds(-1));
		Restart();
		_TEMP_Progress.energy.Update();
		Assert.True(_TEMP_Progress.energy.energyFull);

		// A refill bought with gold in the game scene is kept when the game is paused there.
		_TEMP_Progress.energy.Use();
		// UseRefill spends the free refill, so the popup's Purchase charges gold; a pause in the
		// game scene must save both energy and gold.
		_TEMP_Progress.progress.UseRefill();
		Application.LoadLevel("game");
		new GameObject("level").AddComponent<LevelManager>();
		UIEnergyPopup popup = Popup();
		popup.Show("level_info_game");
		popup.Purchase();
		EngineHost.Pause(true);
		Restart();
		Assert.True(_TEMP_Progress.energy.energyFull);
		Assert.Equal(50 - _TEMP_Progress.energyRefillCost, _TEMP_Progress.progress.gold.amount);
	}

	[Fact]
	public void RefillCostsGoldRefusesWhenShortAndGiveStopsAtMax()
	{
		EnergySystem energy = _TEMP_Progress.energy;
		Currency gold = _TEMP_Progress.progress.gold;
		// Give at full energy is refused.
		Assert.False(energy.Give());
		energy.Use();
		energy.Use();
		Assert.True(energy.Give());
		Assert.Equal(_TEMP_Progress.maxEnergy - 1, energy.energy);

		Assert.True(energy.Purchase());
		Assert.True(energy.energyFull);
		Assert.Equal(50 - _TEMP_Progress.energyRefillCost, gold.amount);
		// Spending all the gold leaves 0, so after one more use a refill is refused.
		gold.Spend(gold.amount);
		energy.Use();
		Assert.False(energy.Purchase());
		Assert.False(energy.energyFull);

		Assert.False(_TEMP_Progress.progress.usedRefill);
		_TEMP_Progress.progress.UseRefill();
		Restart();
		Assert.True(_TEMP_Progress.progress.usedRefill);
		Assert.Equal(0, _TEMP_Progress.progress.gold.amount);
	}

	/// <summary>
	/// Every field the popup displays or toggles is set before Ui.Live hands it back.
	/// </summary>
	static UIEnergyPopup Popup()
	{
		UIEnergyPopup p = Ui.Make<UIEnergyPopup>();
		UIEnergyDisplay d = p.energyDisplay = Ui.Make<UIEnergyDisplay>(p);
		d.energyDisplay = Ui.Make<Text>(p);
		d.rechargeTime = Ui.Make<UIDateTime>(p);
		d.rechargeTime.time = Ui.Make<Text>(p);
		d.rechargeTime.precision = UIDateTimePrecision.MINUTES;
		p.cost = Ui.Make<Text>(p);
		p.purchaseButton = Ui.Go(p);
		p.requestButton = Ui.Go(p);
		p.backgroundDim = Ui.Panel();
		p.notifyFull = Ui.Make<Toggle>(p);
		return Ui.Live(p);
	}

	[Fact]
	public void PopupRefillsFreeFirstThenForGoldOrOpensTheShopAndDisplayCountsDown()
	{
		SZ3IAP.Initialize();
		UIPersistentElements ui = Ui.Persistent();
		UIEnergyPopup popup = Popup();
		EnergySystem energy = _TEMP_Progress.energy;
		Currency gold = _TEMP_Progress.progress.gold;
		Ui.Step(1);
		Assert.Equal("5", popup.energyDisplay.energyDisplay.text);
		Assert.Equal(Language.Get("FULL"), popup.energyDisplay.rechargeTime.time.text);
		Assert.False(popup.purchaseButton.activeSelf);

		energy.Use();
		energy.Use();
		Ui.Step(1);
		Assert.Equal("3", popup.energyDisplay.energyDisplay.text);
		// After two uses, just under thirty minutes remain and are shown as two numbers.
		Assert.Matches("^29:5[0-9]$", popup.energyDisplay.rechargeTime.time.text);
		Assert.True(popup.purchaseButton.activeSelf);

		popup.Show("menu");
		// The first refill is free and leaves gold at 50.
		Assert.Equal(Language.Get("FREE"), popup.cost.text);
		popup.Purchase();
		Assert.True(energy.energyFull);
		Assert.Equal(50, gold.amount);

		energy.Use();
		gold.Spend(40);
		popup.Show("menu");
		Assert.Equal("20", popup.cost.text);
		// With 10 gold, below the price of 20, Purchase opens the shop and leaves energy as is;
		// with 20 more gold the refill is bought, and 30 less 20 leaves 10.
		popup.Purchase();
		Assert.True(ui.iapMenu.visible);
		Assert.False(energy.energyFull);
		gold.Give(20);
		popup.Purchase();
		Assert.True(energy.energyFull);
		Assert.Equal(10, gold.amount);

		// The notify choice is saved and read back after Restart.
		popup.notifyFull.isOn = true;
		popup.OnNotifyFullClicked();
		Restart();
		Assert.True(SZ3Notifications.sendLivesNotification);
	}
}
