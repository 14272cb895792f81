// Stand-in for the Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// No store is reached and nothing is paid. The store knows only the products and owned purchases that a test's own
// call put in, and a purchase fails as unpaid unless a test's own call allowed payment. Every call ends in one of the
// manager's events on a later frame, as from the device (init has no event). Purchases are not signed (signature is
// empty). The store and its listeners last until the engine's objects are cleared (EngineHost.Reset).
// Test-only setters: GoogleIAB.testAddProduct, GoogleIAB.testAddOwnedPurchase, GoogleIAB.testAllowPayment.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
	public string orderId;
	public string originalJson;
	public string signature;
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
	public string priceCurrencyCode;
	public long priceAmountMicros;
}

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		GoogleIABManager.Store.Get().initialized = !string.IsNullOrEmpty(publicKey);
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.Store.Get().Later(s => s.QueryInventory(skus));
	}

	public static void purchaseProduct(string sku)
	{
		GoogleIABManager.Store.Get().Later(s => s.Purchase(sku));
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.Store.Get().Later(s => s.Consume(sku));
	}

	/// <summary>Test-only: the store offers this product; its price text is made from the amount and currency.</summary>
	public static void testAddProduct(string productId, string title, string description, long priceAmountMicros, string currencyCode)
	{
		GoogleIABManager.Store.Get().products.Add(new GoogleSkuInfo
		{
			productId = productId,
			title = title,
			description = description,
			priceAmountMicros = priceAmountMicros,
			priceCurrencyCode = currencyCode,
			price = (priceAmountMicros / 1000000m).ToString("0.00", CultureInfo.InvariantCulture) + " " + currencyCode
		});
	}

	/// <summary>Test-only: the account already owns this product (bought earlier, not consumed).</summary>
	public static void testAddOwnedPurchase(string productId)
	{
		GoogleIABManager.Store store = GoogleIABManager.Store.Get();
		store.owned.Add(store.NewPurchase(productId));
	}

	/// <summary>Test-only: whether purchases are paid from now on (they are not by default).</summary>
	public static void testAllowPayment(bool allowed)
	{
		GoogleIABManager.Store.Get().paymentAllowed = allowed;
	}
}

public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent { add { Store.Get().queryInventorySucceeded += value; } remove { Store.Get().queryInventorySucceeded -= value; } }
	public static event Action<string> queryInventoryFailedEvent { add { Store.Get().queryInventoryFailed += value; } remove { Store.Get().queryInventoryFailed -= value; } }
	public static event Action<GooglePurchase> purchaseSucceededEvent { add { Store.Get().purchaseSucceeded += value; } remove { Store.Get().purchaseSucceeded -= value; } }
	public static event Action<string, int> purchaseFailedEvent { add { Store.Get().purchaseFailed += value; } remove { Store.Get().purchaseFailed -= value; } }
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent { add { Store.Get().consumeSucceeded += value; } remove { Store.Get().consumeSucceeded -= value; } }
	public static event Action<string> consumePurchaseFailedEvent { add { Store.Get().consumeFailed += value; } remove { Store.Get().consumeFailed -= value; } }

	/// <summary>The store and the listeners, on a hidden object of the frame loop.</summary>
	internal class Store : MonoBehaviour
	{
		static Store _store;

		internal bool initialized, paymentAllowed;
		internal Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceeded;
		internal Action<string> queryInventoryFailed, consumeFailed;
		internal Action<GooglePurchase> purchaseSucceeded, consumeSucceeded;
		internal Action<string, int> purchaseFailed;
		internal readonly List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();
		internal readonly List<GooglePurchase> owned = new List<GooglePurchase>();
		int _orders;

		internal static Store Get()
		{
			if (_store == null)
			{
				GameObject go = new GameObject("GoogleIAB");
				DontDestroyOnLoad(go);
				_store = go.AddComponent<Store>();
			}
			return _store;
		}

		internal void Later(Action<Store> answer)
		{
			Frames.Later(() => answer(this));
		}

		internal GooglePurchase NewPurchase(string productId)
		{
			GooglePurchase p = new GooglePurchase { productId = productId, orderId = "order." + ++_orders, signature = "" };
			p.originalJson = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> { { "orderId", p.orderId }, { "productId", productId } });
			return p;
		}

		internal void QueryInventory(string[] skus)
		{
			if (!initialized)
			{
				queryInventoryFailed?.Invoke("billing not initialized");
				return;
			}
			queryInventorySucceeded?.Invoke(new List<GooglePurchase>(owned), products.FindAll(p => Array.IndexOf(skus, p.productId) >= 0));
		}

		internal void Purchase(string sku)
		{
			if (!initialized || !products.Exists(p => p.productId == sku))
			{
				purchaseFailed?.Invoke("item unavailable", 4);
			}
			else if (owned.Exists(p => p.productId == sku))
			{
				purchaseFailed?.Invoke("item already owned", 7);
			}
			else if (!paymentAllowed)
			{
				purchaseFailed?.Invoke("payment declined", 6);
			}
			else
			{
				GooglePurchase purchase = NewPurchase(sku);
				owned.Add(purchase);
				purchaseSucceeded?.Invoke(purchase);
			}
		}

		internal void Consume(string sku)
		{
			GooglePurchase purchase = owned.Find(p => p.productId == sku);
			if (purchase == null)
			{
				consumeFailed?.Invoke("item not owned");
				return;
			}
			owned.Remove(purchase);
			consumeSucceeded?.Invoke(purchase);
		}
	}
}
