/*
 * Offers a continue after a lost level. It charges gold when continues are unlocked and is free
 * otherwise. Purchase spends the gold through the item and logs the spend. If the player cannot
 * pay, it opens the in-app purchase menu and leaves the screen open. Close may drop a loss crate
 * before running the decline callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIContinueScreen : TweenVisible
{
    public Button closeButton;
    public Text cost;
    public GameObject icon;

    protected Action _onPurchase;
    protected Action _onClose;
    protected int _usedContinues;
    protected float _goalPercentage;
    protected IncrementalCurrencyItem _item;

    public void Show(IncrementalCurrencyItem item, int usedContinues, float goalPercentage, Action purchaseCallback, Action declineCallback)
    {
        _onPurchase = purchaseCallback;
        _onClose = declineCallback;
        // When continues are locked, _item is null. The continue is free, and the close button is
        // hidden, so the player has no decline option.
        _item = _TEMP_Progress.progress.unlockedContinue ? item : null;
        _usedContinues = usedContinues;
        _goalPercentage = goalPercentage;
        if (_item != null)
        {
            closeButton.gameObject.SetActive(true);
            // The price depends on how many continues have already been used this attempt.
            cost.text = _item.GetTotalRefillCost(_usedContinues).ToString();
            icon.SetActive(true);
        }
        else
        {
            closeButton.gameObject.SetActive(false);
            cost.text = Language.Get("FREE");
            icon.SetActive(false);
        }

        Show();
    }

    public void Purchase()
    {
        if (_item != null)
        {
            // On failure, the callbacks and _item are kept, so the player can buy gold and press
            // Purchase again.
            if (!_item.Purchase(_usedContinues))
            {
                UIPersistentElements.instance.iapMenu.Show(_item.GetTotalRefillCost(_usedContinues), null, false, "continue");
                return;
            }
            else
            {
                // Gold is read after the purchase, so the logged balance is the one after
                // spending.
                SZ3Analytics.GoldSpentEvent(_item.GetTotalRefillCost(_usedContinues), _TEMP_Progress.progress.gold.amount, _TEMP_Progress.progress.currentLevel, _TEMP_Progress.energy.energy, "continue");
            }
        }

        // The decline callback is dropped and the purchase callback is handed to Hide, so only one
        // outcome runs.
        _item = null;
        _onClose = null;
        Action onPurchase = _onPurchase;
        _onPurchase = null;
        Hide(onPurchase);
    }

    public void Close()
    {
        LootCrate dropCrate;
        // A crate drops only for a paid continue the player cannot afford, when more than 90% of
        // the goal is done. For example, cost 20, gold 10 and goal 0.95 drop a crate.
        if (_item != null && _item.GetTotalRefillCost(_usedContinues) > _TEMP_Progress.progress.gold.amount && _goalPercentage > .9f)
        {
            dropCrate = LootCrateManager.DropLevelLoseCrate();
        }
        else
        {
            dropCrate = null;
        }

        if (dropCrate != null)
        {
            // OnClose is passed to the crate popup, so the screen closes and declines only after
            // the crate is shown.
            UIPersistentElements.instance.cratePopup.Show(dropCrate, null, OnClose);
        }
        else
        {
            OnClose();
        }
    }

    protected void OnClose()
    {
        Action onClose = _onClose;
        _onClose = null;
        Hide(onClose);
    }
}
