/*
 * Window for picking a daily level. It shows the levels with their stars and a countdown to the
 * next change. It also shows an invite button when logged in to Facebook and a login button
 * otherwise. Show(onPlay, onClose, dim) stores the callbacks. Picking a level or closing clears
 * both callbacks, so at most one of them fires per showing. The levels are refreshed on show and
 * whenever the manager reports a change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyLevel : TweenVisible
{
    public UIDailyLevelButton[] levelButtons;
    public TweenVisible backgroundDim;
    public UIStarsList stars;

    public GameObject inviteButton;
    public GameObject loginButton;

    public UIDateTime timer;

    protected Action _playCallback;
    protected Action _closeCallback;

    protected override void Awake()
    {
        base.Awake();
        // Static events are subscribed here and removed in OnDestroy, so a destroyed window does
        // not keep receiving refreshes.
        GRFacebook.onLoggedIn += RefreshButtons;
        GRFacebook.onLoggedOut += RefreshButtons;

        timer.SetPrefix(Language.Get("TIME_REMAINING") + " ");
    }

    void OnDestroy()
    {
        GRFacebook.onLoggedIn -= RefreshButtons;
        GRFacebook.onLoggedOut -= RefreshButtons;
    }

    void Update()
    {
        // This runs every frame, but UIDateTime rebuilds its text only when the seconds value
        // changes.
        timer.UpdateTime(DailyLevelManager.changeCountdown);
        if (DailyLevelManager.RefreshDailyLevels())
        {
            // The buttons and stars are refreshed only when RefreshDailyLevels reports that the
            // levels changed.
            Refresh();
        }
    }

    public void Show(Action onPlayClicked, Action onCloseClicked, bool dimBackground = false)
    {
        if (dimBackground)
        {
            backgroundDim.Show();
        }
        _playCallback = onPlayClicked;
        _closeCallback = onCloseClicked;
        RefreshButtons();
        Show();
    }

    public override void Show(Action callback, float additionalDelay)
    {
        DailyLevelManager.RefreshDailyLevels();
        Refresh();
        base.Show(callback, additionalDelay);
    }

    public void OnLevelButtonClicked(int level)
    {
        // The button index selects the daily level. Its id is set before the play callback runs,
        // so the callback can read it.
        LevelConfig.levelId = DailyLevelManager.dailyLevels[level].levelId;

        Action playCallback = _playCallback;
        _playCallback = null;
        _closeCallback = null;
        if (playCallback != null)
        {
            playCallback();
        }
    }

    public void Close()
    {
        backgroundDim.Hide();
        Action closeCallback = _closeCallback;
        _playCallback = null;
        _closeCallback = null;
        Hide(closeCallback);
    }

    public void InviteFriends()
    {
        SZ3Facebook.InviteFriendsDialogue("level_select");
    }

    protected void RefreshButtons()
    {
        bool loggedIn = GRFacebook.loggedIn;
        inviteButton.SetActive(loggedIn);
        loginButton.SetActive(!loggedIn);
    }

    protected void Refresh()
    {
        // There must not be more buttons than daily levels, or the lookup goes out of range.
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].SetLevel(DailyLevelManager.dailyLevels[i]);
        }
        stars.Refresh();
    }
}
