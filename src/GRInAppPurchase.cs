/*
 * Acts as the static store hub. Initialize builds one StoreItem per configured product and
 * freebie, keyed by id, hands the result handlers to GRInAppPurchaseAndroid and requests product
 * data. The shared purchasingItem flag allows only one purchase at a time. Product results come
 * back through OnPurchase from GRInAppPurchaseAndroid, while freebies reach OnPurchase directly
 * through GetFreebie. OnPurchase marks the item complete and raises OnItemPurchased, passing a
 * null item for unknown or failed results.
 */
using System.Collections.Generic;

public class GRInAppPurchase
{
	public static event System.Action<bool> OnProductsRequested;
	public static event System.Action<bool> OnTransactionsRestored;
	public static event System.Action<StoreItem, string, string, string> OnItemPurchased;

	public static bool initialized {get; protected set;}
	public static bool itemsLoaded {get; protected set;}
	public static bool loadingItems {get; protected set;}
	public static bool purchasingItem {get; protected set;}

	public static Dictionary<string, StoreItem> items {get; protected set;}

	public const string iapFileName = "storeLedger";
	protected static InAppPurchaseSettings _settings;
	protected static ObfuscatedFile _file;

	public static bool allowRestoreTransactions
	{
		get{return false;}
	}

	public static void Initialize ()
	{
		if (initialized)
		{
			return;
		}

		initialized = true;

		_file = new ObfuscatedFile(iapFileName);

		_settings = InAppPurchaseSettings.Load();

		// Dictionary.Add throws if any two products or freebies share an id.
		items = new Dictionary<string, StoreItem>(_settings.items.Length);
		for (int i = 0; i < _settings.items.Length; i++)
		{
			items.Add(_settings.items[i].id, new IAPItem(_file, _settings.items[i]));
		}
		for (int i = 0; i < _settings.freebies.Length; i++)
		{
			items.Add(_settings.freebies[i].id, new FreebieItem(_file, _settings.freebies[i]));
		}

		// The handlers are assigned before GRInAppPurchaseAndroid.Initialize and LoadItems run.
		GRInAppPurchaseAndroid.OnRequestProducts = OnRequestProducts;
		GRInAppPurchaseAndroid.OnPurchase = OnPurchase;
		GRInAppPurchaseAndroid.OnRestoreTransactions = OnRestoreTransactions;

		GRInAppPurchaseAndroid.Initialize(_settings.items);

		LoadItems();
	}

	public static void LoadItems ()
	{
		if (itemsLoaded)
		{
			return;
		}

		// Only one product request runs at a time. OnRequestProducts clears loadingItems, which
		// lets a failed load be retried.
		if (loadingItems)
		{
			return;
		}

		loadingItems = true;

		GRInAppPurchaseAndroid.RequestProductData();
	}

	public static void PurchaseIAPItem (IAPItem item)
	{
		if (purchasingItem)
		{
			return;
		}

		purchasingItem = true;

		GRInAppPurchaseAndroid.PurchaseItem(item);
	}

	public static void GetFreebie (FreebieItem item)
	{
		// While another purchase is pending, the whole call is skipped, so the freebie is not
		// granted and no event fires.
		if (purchasingItem)
		{
			return;
		}

		purchasingItem = true;

		if(item != null)
			OnPurchase(item.id, null, null, null);
		else
			OnPurchase(null, null, null, null);
	}

	public static void RestoreTransactions ()
	{
		GRInAppPurchaseAndroid.RestoreCompletedTransactions();
	}

	protected static void OnRequestProducts (List<LoadedIAPData> data)
	{
		loadingItems = false;

		// Null data means the request failed, and itemsLoaded stays false. Every returned id must
		// be a key of items mapped to an IAPItem.
		if (data != null)
		{
			itemsLoaded = true;

			for (int i = 0; i < data.Count; i++)
			{
				(items[data[i].id] as IAPItem).OnDataLoaded(data[i]);
			}
		}

		if (OnProductsRequested != null)
		{
			OnProductsRequested(itemsLoaded);
		}
	}

	protected static void OnPurchase (string id, string receipt, string signature, string transactionID)
	{
		// This is captured before clearing. A result for an owned non-consumable that arrives with
		// no purchase pending is dropped without an event.
		bool wasAlreadyPurchasing = purchasingItem;

		purchasingItem = false;

		if (string.IsNullOrEmpty(id) || !items.ContainsKey(id))
		{
			if (OnItemPurchased != null)
			{
				OnItemPurchased(null, receipt, signature, transactionID);
			}
			return;
		}

		IAPItem iapItem = items[id] as IAPItem;
		if (iapItem != null && iapItem.purchased && !iapItem.consumable && !wasAlreadyPurchasing)
		{
			return;
		}

		items[id].PurchaseComplete();

		if (OnItemPurchased != null)
		{
			OnItemPurchased(items[id], receipt, signature, transactionID);
		}
	}

	protected static void OnRestoreTransactions (bool success)
	{
		if (OnTransactionsRestored != null)
		{
			OnTransactionsRestored(success);
		}
	}
}
