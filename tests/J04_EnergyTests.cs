using System;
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
		Assert.InRange(energy.rechargeTimer.TotalSeconds, 1, _TEMP_Progress.energyRechargeSeconds);
		energy.Update();
		Assert.False(energy.energyFull);

		// A recharge time that passed while the program was closed gives the energy back.
		new ObfuscatedFile(_TEMP_Progress.fileName).SetDateTime(_TEMP_Progress.energyName + EnergySystem.rechargeKey, DateTime.UtcNow.AddSeconds(-1));
		Restart();
		_TEMP_Progress.energy.Update();
		Assert.True(_TEMP_Progress.energy.energyFull);
	}

	[Fact]
	public void RefillCostsGoldRefusesWhenShortAndGiveStopsAtMax()
	{
		EnergySystem energy = _TEMP_Progress.energy;
		Currency gold = _TEMP_Progress.progress.gold;
		Assert.False(energy.Give());
		energy.Use();
		energy.Use();
		Assert.True(energy.Give());
		Assert.Equal(_TEMP_Progress.maxEnergy - 1, energy.energy);

		Assert.True(energy.Purchase());
		Assert.True(energy.energyFull);
		Assert.Equal(50 - _TEMP_Progress.energyRefillCost, gold.amount);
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
}
