using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gold shop, opened for an amount of gold that could not be paid: lists the gold packs, the
/// loot crate and the freebies that are available, and buys through the store.
/// </summary>
public class UIIAPMenu : TweenVisible
{
    public UIList<StoreItem> storeList;
    public TweenVisible backgroundDim;

    protected List<StoreItem> _items = new List<StoreItem>();
    protected Action _closeCallback;
    protected bool _dimBackground;

    protected override void Start()
    {
        base.Start();
        SZ3IAP.onRefresh += OnStoreRefreshed;
    }

    private void OnDestroy()
    {
        SZ3IAP.onRefresh -= OnStoreRefreshed;
    }

    /// <summary>
    /// The amount and path go with a purchase made here to analytics; the callback runs once the
    /// shop has closed.
    /// </summary>
    public void Show(int gold, Action callback, bool dimBackground, string path)
    {
        SZ3IAP.iapAmount = gold;
        SZ3IAP.iapPath = path;
        _closeCallback = callback;
        _dimBackground = dimBackground;
        if (_dimBackground)
        {
            backgroundDim.Show();
        }
        RefreshItems();
        Show();
    }

    public void Close()
    {
        if (_dimBackground)
        {
            backgroundDim.Hide();
        }
        Action callback = _closeCallback;
        _closeCallback = null;
        Hide(callback);
    }

    protected void OnStoreRefreshed()
    {
        if (visible)
        {
            RefreshItems();
        }
    }

    protected void RefreshItems()
    {
        _items.Clear();
        foreach (var item in SZ3IAP.gold)
        {
            if (item.available)
            {
                _items.Add(item);
            }
        }
        if (SZ3IAP.lootCrate.available)
        {
            _items.Add(SZ3IAP.lootCrate);
        }
        foreach (var item in GRInAppPurchase.items.Values)
        {
            if (item is FreebieItem && item.available)
            {
                _items.Add(item);
            }
        }
        storeList.Initialize(_items);
    }
}
