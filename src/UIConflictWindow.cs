/*
 * Shows remote and local progress side by side and reports which one the player picked through a
 * bool callback. True means local was chosen. The window dims the background only if it was not
 * already dimmed, and only hides a dim it showed itself.
 */
using System;

using UnityEngine;

public class UIConflictWindow : TweenVisible
{
    public UISZ3ProgressData remoteData;
    public UISZ3ProgressData localData;
    public TweenVisible backgroundDim;

    protected Action<bool> _onResolveConflict;
    protected bool _dimBackground;

    public void Show(SZ3ProgressData remote, SZ3ProgressData local, Action<bool> onResolve)
    {
        remoteData.SetData(remote);
        localData.SetData(local);

        _onResolveConflict = onResolve;

        // This remembers whether this window turned the dim on, so it does not hide a dim that
        // another window is using.
        _dimBackground = !backgroundDim.visible;
        if (_dimBackground)
        {
            backgroundDim.Show();
        }

        Show();
    }

    public void ChooseProgressData(UISZ3ProgressData data)
    {
        // Choices made while the window is not visible are ignored.
        if (!visible)
            return;

        if (_dimBackground)
        {
            backgroundDim.Hide();
        }

        Hide(() =>
        {
            // The callback is cleared before it is invoked, so it fires once even if the window is
            // hidden again.
            Action<bool> onResolveConflict = _onResolveConflict;
            _onResolveConflict = null;
            if (onResolveConflict != null)
            {
                // This is a reference comparison against the local display, which becomes the
                // callback's bool.
                onResolveConflict(data == localData);
            }
        });
    }
}
