/*
 * Drives the store through SZ3IAP and GRInAppPurchase against the GoogleIAB test hooks, stepping
 * frames so that product and purchase answers can arrive. Offer registers products before
 * SZ3IAP.Initialize, and items turn available only a couple of frames later. Payments are refused
 * until testAllowPayment(true) is called. Restart followed by Initialize shows which purchase
 * state is kept. Separate tests run GRInAppPurchaseTest against its settings and map
 * GRInAppPurchaseLambda answers to GR_IAP_Validation values.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// In-app purchases: SZ3IAP over GRInAppPurchase with the Android billing backend, freebies, the
/// test backend and receipt validation.
/// </summary>
public class J08_PurchaseTests : GameTest
{
	static int gold { get { return _TEMP_Progress.progress.gold.amount; } }

	/// <summary>
	/// Every sku gets the price 1990000 in EUR. The first test expects this shown as "1.99 EUR", so
	/// the amount is read in millionths.
	/// </summary>
	static void Offer(params string[] skus)
	{
		foreach (string sku in skus)
		{
			GoogleIAB.testAddProduct(sku, sku + "(Example Studio)", "", 1990000, "EUR");
		}
	}

	[Fact]
	public void J08_PaidPurchaseCreditsGoldAndMarksItem()
	{
		Offer("gold_0", "gold_1");
		SZ3IAP.Initialize();
		// Index 1 is gold_1, which is offered. gold[2] has no registered product, so it never
		// becomes available.
		StoreItem item = SZ3IAP.gold[1];
		Assert.False(item.available);
		Frames(2);
		Assert.True(item.available);
		Assert.Equal("gold_1", item.title);
		Assert.Equal("1.99 EUR", item.buyText);
		Assert.False(SZ3IAP.gold[2].available);
		int before = gold;

		// This purchase runs before testAllowPayment(true), so it is refused: gold is unchanged,
		// the item is not marked purchased and the purchasing flag is cleared.
		item.Purchase();
		Frames(2);
		Assert.Equal(before, gold);
		Assert.False(item.purchased);
		Assert.False(GRInAppPurchase.purchasingItem);

		GoogleIAB.testAllowPayment(true);
		item.Purchase();
		Frames(4);
		// The paid pack credits 550 gold and stays available, so it can be bought again.
		Assert.Equal(before + 550, gold);
		Assert.True(item.purchased);
		Assert.True(item.available);

		// After Restart, gold[1] is marked purchased straight after Initialize, with no frames
		// stepped, while the never-bought gold[0] stays false.
		Restart();
		SZ3IAP.Initialize();
		Assert.True(SZ3IAP.gold[1].purchased);
		Assert.False(SZ3IAP.gold[0].purchased);
	}

	[Fact]
	public void PurchaseGuardsAndOwnedItemsReplayedOnce()
	{
		// No products are offered here, so this purchase is turned down at once and purchasingItem
		// stays false.
		SZ3IAP.Initialize();
		Frames(2);
		SZ3IAP.gold[0].Purchase();
		Assert.False(GRInAppPurchase.purchasingItem);

		Restart();
		Offer("gold_0", "gold_2", "loot_crate");
		// loot_crate is registered as already owned. With payments allowed, two frames after
		// Initialize its 3000 gold is credited and the crate becomes purchased and unavailable.
		GoogleIAB.testAddOwnedPurchase("loot_crate");
		GoogleIAB.testAllowPayment(true);
		SZ3IAP.Initialize();
		int before = gold;
		Frames(2);
		Assert.Equal(before + 3000, gold);
		Assert.True(SZ3IAP.lootCrate.purchased);
		Assert.False(SZ3IAP.lootCrate.available);

		// All three purchases start in the same frame. Gold ends only 100 above the crate's 3000,
		// and neither gold[2] nor FACEBOOK is marked purchased.
		SZ3IAP.gold[0].Purchase();
		SZ3IAP.gold[2].Purchase();
		GRInAppPurchase.items["FACEBOOK"].Purchase();
		Frames(4);
		Assert.Equal(before + 3100, gold);
		Assert.False(SZ3IAP.gold[2].purchased);
		Assert.False(GRInAppPurchase.items["FACEBOOK"].purchased);

		Restart();
		// The crate was credited in the run before Restart. Owned again now, it gains no gold from
		// either the frames or RestoreTransactions, yet the restore still reports true.
		Offer("loot_crate");
		GoogleIAB.testAddOwnedPurchase("loot_crate");
		SZ3IAP.Initialize();
		before = gold;
		bool restored = false;
		GRInAppPurchase.OnTransactionsRestored += ok => restored = ok;
		Frames(2);
		GRInAppPurchase.RestoreTransactions();
		Assert.True(restored);
		Assert.Equal(before, gold);
	}

	[Fact]
	public void FreebieGrantsOnce()
	{
		SZ3IAP.Initialize();
		StoreItem like = GRInAppPurchase.items["FACEBOOK"];
		int before = gold;
		Assert.True(like.available);
		// The freebie pays its 50 gold synchronously, with no frames stepped, and then turns
		// unavailable. This lasts across Restart, while the separate TWITTER freebie is still
		// offered.
		like.Purchase();
		Assert.Equal(before + 50, gold);
		Assert.False(like.available);
		Restart();
		SZ3IAP.Initialize();
		Assert.False(GRInAppPurchase.items["FACEBOOK"].available);
		Assert.True(GRInAppPurchase.items["TWITTER"].available);
	}

	[Fact]
	public void TestBackendAnswersFromSettingsAfterItsDelay()
	{
		InAppPurchaseSettings settings = InAppPurchaseSettings.Load();
		List<LoadedIAPData> loaded = null;
		List<string> bought = new List<string>();
		bool restored = false;
		GRInAppPurchaseTest.OnRequestProducts = d => loaded = d;
		GRInAppPurchaseTest.OnPurchase = (id, receipt, signature, order) => bought.Add(id);
		GRInAppPurchaseTest.OnRestoreTransactions = ok => restored = ok;
		GRInAppPurchaseTest.Initialize(settings.items);

		GRInAppPurchaseTest.RequestProductData();
		// GRInAppPurchaseTest answers after a delay: nothing arrives within twenty 0.1 frames, but
		// all six items of the settings are there after twenty more.
		Frames(20, 0.1f);
		Assert.Null(loaded);
		Frames(20, 0.1f);
		Assert.Equal(6, loaded.Count);
		// Loaded ids carry a "test." prefix, while purchases report the bare uppercase ids.
		Assert.Equal("test.gold_3", loaded[3].productIdentifier);
		Assert.Equal("19.99", loaded[3].price);

		// A purchase and a restore queued together both finish within twenty frames. The restore
		// reports LOOT_CRATE through OnPurchase, so bought ends with two ids.
		GRInAppPurchaseTest.PurchaseItem(new IAPItem(new ObfuscatedFile("t"), settings.items[2]));
		GRInAppPurchaseTest.RestoreCompletedTransactions();
		Frames(20, 0.1f);
		Assert.Equal(new[] { "GOLD_2", "LOOT_CRATE" }, bought);
		Assert.True(restored);
	}

	[Fact]
	public void ReceiptValidationMapsAnswers()
	{
		List<GR_IAP_Validation> results = new List<GR_IAP_Validation>();
		// A null answer skips SetTestAnswer, so the first call has no configured answer and maps
		// to FAILED. A SUCCESS status maps to SUCCESS, and the non-JSON "timeout" maps to UNKNOWN.
		foreach (string answer in new[] { null, "{\"status\":\"SUCCESS\"}", "timeout" })
		{
			if (answer != null)
			{
				Amazon.Lambda.AmazonLambdaClient.SetTestAnswer(answer);
			}
			GRInAppPurchaseLambda.Invoke("validate", "order.1", "{}", "", r => results.Add(r));
			Frames(2);
		}
		Assert.Equal(new[] { GR_IAP_Validation.FAILED, GR_IAP_Validation.SUCCESS, GR_IAP_Validation.UNKNOWN }, results);
	}
}
