/*
 * Simulates a store without any platform billing. Each entry point starts a coroutine through
 * CoroutineHelper that yields once and then waits a fixed number of real seconds before invoking
 * the shared callbacks. Product data comes from each item's testIdentifier and testSettings, a
 * purchase succeeds with the item's id and null receipt fields, and a restore re-reports
 * non-consumable items before signalling completion. Initialize must run first so _itemSettings is
 * set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class GRInAppPurchaseTest
{
	public const bool allowRestoreTransactions = true;
	
	public static Action<List<LoadedIAPData>> OnRequestProducts;
	public static Action<string, string, string, string> OnPurchase;
	public static Action<bool> OnRestoreTransactions;
	
	protected static IAPItemSettings[] _itemSettings;
	
	public static void Initialize(IAPItemSettings[] items)
	{
		_itemSettings = items;
	}

	public static void UnInitialize()
	{

	}

	public static void RequestProductData()
	{
        CoroutineHelper.ExecuteCoroutine(DelayedRequest());
    }
    
    public static void PurchaseItem(IAPItem item)
    {
        CoroutineHelper.ExecuteCoroutine(DelayedPurchase(item));
    }
    
    public static void RestoreCompletedTransactions()
    {
        CoroutineHelper.ExecuteCoroutine(DelayedRestore());
    }

    protected static IEnumerator DelayedRequest()
	{
		const int frameDelay = 5;
		yield return frameDelay;

		const float delay = 3;
		// Waiting on realtimeSinceStartup counts real seconds whatever Time.timeScale is; for
		// example, if this starts at 12.0, the loop yields each frame until 15.0.
		float target = Time.realtimeSinceStartup + delay;
		while(Time.realtimeSinceStartup < target)
			yield return 0;
		
		// Every settings entry is reported, whether or not a store would know it, and buyText is
		// left unset.
		List<LoadedIAPData> data = new List<LoadedIAPData>(_itemSettings.Length);
		for(int i = 0; i < _itemSettings.Length; ++i)
		{
			IAPItemSettings s = _itemSettings[i];
			LoadedIAPData d = new LoadedIAPData();
			d.id = s.id;
			d.productIdentifier = s.testIdentifier;
			d.title = s.testSettings.title;
			d.price = s.testSettings.price;
			d.description = s.testSettings.description;
			d.currencyCode = s.testSettings.currencyCode;
			data.Add(d);
		}
		
		if(OnRequestProducts != null)
			OnRequestProducts(data);
	}
	
	protected static IEnumerator DelayedPurchase(IAPItem item)
	{
		const int frameDelay = 5;
		yield return frameDelay;
		
		const float delay = 1;
		float target = Time.realtimeSinceStartup + delay;
		while(Time.realtimeSinceStartup < target)
			yield return 0;

		// Receipt, signature and transaction id are null because no store transaction exists.
		if(OnPurchase != null)
			OnPurchase(item.id, null, null, null);
	}
	
	protected static IEnumerator DelayedRestore()
	{
		const int frameDelay = 5;
		yield return frameDelay;
		
		const float delay = 1;
		float target = Time.realtimeSinceStartup + delay;
		while(Time.realtimeSinceStartup < target)
			yield return 0;
		
		// Consumables are skipped, so only non-consumable items are granted again through
		// OnPurchase before the restore reports success.
		for(int i = 0; i < _itemSettings.Length; ++i)
		{
			if(_itemSettings[i].consumable)
				continue;
			
			if(OnPurchase != null)
				OnPurchase(_itemSettings[i].id, null, null, null);
		}
		
		if(OnRestoreTransactions != null)
			OnRestoreTransactions(true);
	}
}
