/*
 * Provides the iOS-store side of the purchase interface, with the same static callbacks and entry
 * points as the other platform classes. allowRestoreTransactions is true here, and none of its
 * entry points invokes a callback.
 */
using System;
using System.Collections.Generic;

public class GRInAppPurchaseIOS
{
	public const bool allowRestoreTransactions = true;
	
	public static Action<List<LoadedIAPData>> OnRequestProducts;
	public static Action<string, string, string, string> OnPurchase;
	public static Action<bool> OnRestoreTransactions;
	
	protected static IAPItemSettings[] _itemSettings;

	public static void Initialize(IAPItemSettings[] items)
	{
    }

	public static void UnInitialize()
	{
    }

	public static void RequestProductData()
	{
    }

	public static void PurchaseItem(IAPItem item)
	{
    }
    
    public static void RestoreCompletedTransactions()
    {
    }
}
