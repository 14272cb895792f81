using System;
using UnityEngine.UI;

/// <summary>
/// Shows a dropped loot crate and the gold it gave; onShown runs when it is in view and onClosed
/// once it is dismissed.
/// </summary>
public class UICratePopup : TweenVisible
{
    public Text gold;

    protected Action _onClosed;

    public void Show(LootCrate crate, Action onShown, Action onClosed)
    {
        gold.text = crate.gold.ToString();
        _onClosed = onClosed;
        Show(onShown);
    }

    public void Close()
    {
        Action onClosed = _onClosed;
        _onClosed = null;
        Hide(onClosed);
    }
}
