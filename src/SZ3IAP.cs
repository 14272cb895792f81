/*
 * Connects the game's gold packs and loot crate to GRInAppPurchase. Initialize subscribes to the
 * product and purchase events, initializes the purchase system and looks up each gold pack and the
 * loot crate in its items table. A purchase with an item grants that item's amount as gold, and
 * for an IAPItem it also logs an analytics event tagged with iapPath and shows an Android alert.
 * Both events raise onRefresh.
 */
using System;
using UnityEngine;

public class SZ3IAP
{
	public const string goldIdBase = "GOLD_";
	public const int goldCount = 5;

	public const string lootCrateId = "LOOT_CRATE";
	
	public static string iapPath;
	public static int iapAmount = 0;

	public static event Action onRefresh;

	public static StoreItem[] gold {get; protected set;}
	public static StoreItem lootCrate {get; protected set;}
	public static bool initialized {get; protected set;}

	public static void Initialize()
	{
		if(initialized)
			return;

		initialized = true;

		GRInAppPurchase.OnProductsRequested += OnProductsRequested;
		GRInAppPurchase.OnItemPurchased += OnItemPurchased;
		GRInAppPurchase.Initialize();
		
		SZ3IAP.gold = new StoreItem[goldCount];
		for(int i = 0; i < SZ3IAP.gold.Length; ++i)
		{
			// Ids are built from goldIdBase plus the index, so goldCount 5 looks up GOLD_0 through
			// GOLD_4.
			SZ3IAP.gold[i] = GRInAppPurchase.items[goldIdBase + i];
		}
		SZ3IAP.lootCrate = GRInAppPurchase.items[lootCrateId];
	}

	protected static void OnProductsRequested(bool success)
	{
		if(SZ3IAP.onRefresh != null)
			SZ3IAP.onRefresh();
	}
	
	protected static void OnItemPurchased(StoreItem item, string receipt, string signature, string transactionID)
	{
		// With a null item nothing is granted, and only onRefresh runs.
		if(item != null)
		{
			_TEMP_Progress.progress.gold.Give(item.amount);
			
			// Gold is granted for any store item, but the analytics event and alert follow only
			// for IAPItem instances.
			IAPItem iapItem = item as IAPItem;
			if(iapItem != null)
			{
				string title = Language.Get("PURCHASE_COMPLETE");
				string message = Language.Get("GOLD_ADDED");
				string button = Language.Get("CONTINUE");
				SZ3Analytics.PurchaseEvent(item.amount, 
				                           iapItem.productIdentifier, 
				                           Decimal.Parse(iapItem.price), 
				                           iapItem.currencyCode, 
				                           receipt, 
				                           signature, 
				                           transactionID, 
				                           iapPath);

				EtceteraAndroid.showAlert(title, message, button);
			}
		}

		if(SZ3IAP.onRefresh != null)
			SZ3IAP.onRefresh();
	}
}
