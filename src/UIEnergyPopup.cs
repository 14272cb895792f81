/*
 * Popup to refill energy, request lives from Facebook friends, and toggle the notification sent
 * when lives are full. The first refill is free and later ones cost gold. The background dims by
 * default. Show(dimBg, path) can turn the dim off for one showing, and every Hide sets it back to
 * on. The path passed to Show tags the analytics and login calls. Update shows the purchase and
 * request buttons only while energy is below full.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class UIEnergyPopup : TweenVisible
{
    public UIEnergyDisplay energyDisplay;
    public UIRequestLives requestLives;
    public Text cost;
    public GameObject image;
    public GameObject purchaseButton;
    public GameObject requestButton;
    public TweenVisible backgroundDim;

    // Notifications
    public Toggle notifyFull;

    protected bool _dimBackground;
    protected string _path;

    #region Unity Methods

    protected override void Start()
    {
        base.Start();

        energyDisplay.Initialize(_TEMP_Progress.energy);
        // The default is set in Start, so a plain Show dims the background.
        _dimBackground = true;
        SZ3Facebook.onFriendsRefreshed += OnFacebookFriendsRefreshed;
    }

    void OnDestroy()
    {
        SZ3Facebook.onFriendsRefreshed -= OnFacebookFriendsRefreshed;
    }

    void Update()
    {
        bool canFillup = !_TEMP_Progress.energy.energyFull;
        // Checking activeSelf first avoids calling SetActive every frame when nothing changed.
        if (canFillup != purchaseButton.activeSelf)
        {
            purchaseButton.SetActive(canFillup);
        }
        if (canFillup != requestButton.activeSelf)
        {
            requestButton.SetActive(canFillup);
        }
    }

    #endregion

    public void Show(string path)
    {
        _path = path;

        notifyFull.isOn = SZ3Notifications.sendLivesNotification;

        Show();
    }

    public void Show(bool dimBg, string path)
    {
        _path = path;
        _dimBackground = dimBg;
        notifyFull.isOn = SZ3Notifications.sendLivesNotification;
        Show();
    }

    public override void Show(Action callback, float additionalDelay)
    {
        bool usedRefill = _TEMP_Progress.progress.usedRefill;
        // The refill is labelled free until the first refill has been used.
        cost.text = usedRefill ? _TEMP_Progress.energy.refillCost.ToString() : Language.Get("FREE");

        notifyFull.isOn = SZ3Notifications.sendLivesNotification;

        if (_dimBackground)
        {
            backgroundDim.Show();
        }

        base.Show(callback, additionalDelay);
    }

    public override void Hide(Action callback, float additionalDelay)
    {
        if (_dimBackground)
        {
            backgroundDim.Hide();
        }
        _dimBackground = true;

        base.Hide(callback, additionalDelay);
    }

    public void Purchase()
    {
        // Energy is read before the refill, so the analytics event records the amount the player
        // had before paying.
        int energy = _TEMP_Progress.energy.energy;

        if (_TEMP_Progress.progress.usedRefill)
        {
            if (!_TEMP_Progress.energy.Purchase())
            {
                // When gold is short, the popup stays open and the IAP menu is asked for the
                // refill cost, tagged with the path.
                UIPersistentElements.instance.iapMenu.Show(_TEMP_Progress.energy.refillCost, null, false, _path + "_energy");
                return;
            }
            SZ3Analytics.GoldSpentEvent(_TEMP_Progress.energy.refillCost, _TEMP_Progress.progress.gold.amount, _TEMP_Progress.progress.currentLevel, energy, _path + "_energy");
        }
        else
        {
            // The first refill is granted without any gold.
            _TEMP_Progress.energy.Cheat();
        }

        // This runs after either kind of refill, so every refill after the first one costs gold.
        _TEMP_Progress.progress.UseRefill();
        Hide();
    }

    public void RequestLives()
    {
        // When not logged in, this starts a login. Once the friends list is refreshed, the handler
        // below opens the request if the popup is still visible.
        if (!GRFacebook.loggedIn)
        {
            SZ3Facebook.Login(_path + "_request_lives");
            return;
        }

        requestLives.Show();
    }

    public void OnNotifyFullClicked()
    {
        SZ3Notifications.sendLivesNotification = notifyFull.isOn;
    }

    #region Facebook

    protected void OnFacebookFriendsRefreshed()
    {
        // Friend refreshes that arrive while the popup is hidden don't open the request window.
        if (!visible)
            return;

        requestLives.Show();
    }

    #endregion
}
