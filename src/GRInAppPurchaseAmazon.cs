/*
 * Provides the Amazon-store side of the in-app purchase interface. It has the same static
 * callbacks, item settings field and Initialize, RequestProductData, PurchaseItem and
 * RestoreCompletedTransactions entry points as the other platform classes. It also defines string
 * constants for response statuses, fulfillment results and product types. Of its entry points,
 * only RestoreCompletedTransactions reaches a caller, and it reports success at once through
 * OnRestoreTransactions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GRInAppPurchaseAmazon
{
    public const string successfulResponseStatus = "SUCCESSFUL";
    public const string notSupportedResponseStatus = "NOT_SUPPORTED";
    public const string failedResponseStatus = "FAILED";
    public const string alreadyPurchasedResponseStatus = "ALREADY_PURCHASED";

    public const string fulfilledFulfillmentResult = "FULFILLED";
    public const string unavailableFulFillmentResult = "UNAVAILABLE";

    public const string consumableProductType = "CONSUMABLE";
    public const string entitledProductType = "ENTITLED";
    public const string subscriptionProductType = "SUBSCRIPTION";

    public const bool allowRestoreTransactions = false;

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
        // The delegate is static and stays null until a caller assigns one, so it is checked
        // before being invoked.
        if(OnRestoreTransactions != null)
            OnRestoreTransactions(true);
    }
}
