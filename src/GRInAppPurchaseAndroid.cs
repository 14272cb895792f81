/*
 * Bridges the GoogleIAB billing plugin to the shared purchase callbacks. Initialize stores the
 * item settings, subscribes six handlers to GoogleIABManager events and starts the plugin with the
 * key built from the six parts; UnInitialize removes the same handlers. RequestProductData queries
 * inventory for every configured androidIdentifier, and the inventory handler turns the returned
 * SKUs into LoadedIAPData for OnRequestProducts, then replays owned purchases. A consumable is
 * consumed before OnPurchase fires with its id, receipt JSON, signature and order id, while
 * failures fire OnPurchase with four nulls. _itemSettings is shared by every method and must be
 * set by Initialize first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GRInAppPurchaseAndroid
{
	public const bool allowRestoreTransactions = false;

	public static Action<List<LoadedIAPData>> OnRequestProducts;
	public static Action<string, string, string, string> OnPurchase;
	public static Action<bool> OnRestoreTransactions;

	protected const string keyPart1 = "<GOOGLE_PLAY_KEY_PART_1>";
	protected const string keyPart2 = "<GOOGLE_PLAY_KEY_PART_2>";
	protected const string keyPart3 = "<GOOGLE_PLAY_KEY_PART_3>";
	protected const string keyPart4 = "<GOOGLE_PLAY_KEY_PART_4>";
	protected const string keyPart5 = "<GOOGLE_PLAY_KEY_PART_5>";
	protected const string keyPart6 = "<GOOGLE_PLAY_KEY_PART_6>";
	protected const string nameRemoval = "(Example Studio)";

	protected static IAPItemSettings[] _itemSettings;

	public static void Initialize(IAPItemSettings[] items)
	{
		_itemSettings = items;
        GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySuccessful;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFailed;
		// The key is keyPart1 through keyPart6 joined in order, and the handlers are attached
		// before init so they are in place for whatever the plugin raises afterward.
		GoogleIAB.init(keyPart1 + keyPart2 + keyPart3 + keyPart4 + keyPart5 + keyPart6);
	}
	
	public static void UnInitialize()
	{
		GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySuccessful;
		GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= OnConsumeFailed;
	}
	
	public static void RequestProductData()
	{
		// Builds one identifier per settings entry, in the same order; this needs Initialize to
		// have run, since _itemSettings is null until then.
		string[] identifiers = new string[_itemSettings.Length];
		for(int i = 0; i < identifiers.Length; ++i)
		{
			identifiers[i] = _itemSettings[i].androidIdentifier;
		}
		
		GoogleIAB.queryInventory(identifiers);
	}

	public static void PurchaseItem(IAPItem item)
	{
		// An item with an empty productIdentifier is treated as not loaded, so the failure path
		// runs locally with id 0 and the plugin is never called.
		if(String.IsNullOrEmpty(item.productIdentifier))
			OnPurchaseFailed("store item not loaded", 0);
		else
			GoogleIAB.purchaseProduct(item.productIdentifier);
	}
	
	public static void RestoreCompletedTransactions()
	{
		if(OnRestoreTransactions != null)
			OnRestoreTransactions(true);
	}

	protected static void OnQueryInventorySuccessful(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
	{
		// SKUs that match no settings entry are dropped, so the list can end up shorter than
		// products.
		List<LoadedIAPData> data = new List<LoadedIAPData>(products.Count);
		for(int i = 0; i < products.Count; ++i)
		{
			GoogleSkuInfo product = products[i];
			LoadedIAPData d = new LoadedIAPData();
			d.productIdentifier = product.productId;
			d.title = product.title.Replace(nameRemoval, String.Empty);	//remove our name
			// For example, priceAmountMicros 10990000 divided by 1000000 gives 10.99.
			d.price = ((float)product.priceAmountMicros / 1000000).ToString();	//trim the last 6 0s off and add as decimal (C# doesn't put decimal if no number after it)
			d.description = product.description;
			d.currencyCode = product.priceCurrencyCode;
			d.buyText = product.price; //have to do this because some countries would get only dollars (so like value = $10.99 instead of """10.99 €""")
			d.id = null;
			// Searches linearly for the settings entry whose androidIdentifier matches; if none
			// matches, d.id stays null and the product is skipped below.
			for(int j = 0; j < _itemSettings.Length; ++j)
			{
				if(_itemSettings[j].androidIdentifier != d.productIdentifier)
					continue;
				
				d.id = _itemSettings[j].id;
				break;
			}
			
			if(!String.IsNullOrEmpty(d.id))
				data.Add(d);
		}
		
		// Products are reported before owned purchases are replayed, so the receiver already has
		// the product list when OnPurchase fires for them.
		if(OnRequestProducts != null)
			OnRequestProducts(data);
		
		// Each purchase the inventory reports goes through the normal success path, which consumes
		// consumables and announces the rest.
		for(int i = 0; i < purchases.Count; ++i)
		{
			OnPurchaseSucceeded(purchases[i]);
		}
	}
	
	protected static void OnQueryInventoryFailed(string error)
	{
		Debug.Log("Failed to retreive Android products: " + error);
		// A null list, rather than an empty one, is how a failed query is reported.
		if(OnRequestProducts != null)
			OnRequestProducts(null);
	}
	
	protected static void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		IAPItemSettings itemSetting = null;
		for(int i = 0; i < _itemSettings.Length; ++i)
		{
			if(_itemSettings[i].androidIdentifier != purchase.productId)
				continue;
			
			itemSetting = _itemSettings[i];
			break;
		}
		// A purchase whose product id matches no settings entry is dropped without any callback.
		if(itemSetting == null)
			return;
		
		// A consumable is not reported here; OnConsumeSucceeded reports it once the plugin
		// confirms the consume.
		if(itemSetting.consumable)
			GoogleIAB.consumeProduct(purchase.productId);
		else if(OnPurchase != null)
			OnPurchase(itemSetting.id, purchase.originalJson, purchase.signature, purchase.orderId);
	}
	
	protected static void OnPurchaseFailed(string error, int id)
	{
		Debug.Log("Failed to purchase Android product: " + error);
		// Four nulls is the failure signal, and consume failures use it too.
		if(OnPurchase != null)
			OnPurchase(null, null, null, null);
	}
	
	protected static void OnConsumeSucceeded(GooglePurchase purchase)
	{
		// Uses the same lookup as OnPurchaseSucceeded to map the consumed product id back to its
		// settings entry.
		IAPItemSettings itemSetting = null;
		for(int i = 0; i < _itemSettings.Length; ++i)
		{
			if(_itemSettings[i].androidIdentifier != purchase.productId)
				continue;
			
			itemSetting = _itemSettings[i];
			break;
		}
		
		if(OnPurchase != null)
			OnPurchase(itemSetting.id, purchase.originalJson, purchase.signature, purchase.orderId);
	}
	
	protected static void OnConsumeFailed(string error)
	{
		Debug.Log("Failed to consume Android product: " + error);
		if(OnPurchase != null)
			OnPurchase(null, null, null, null);
	}
}
