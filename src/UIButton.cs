/*
 * Tweens the button up to pressScale times its starting scale while pressed, and back on release
 * or click. Input is ignored while the button is disabled.
 */
using GoKitLiteEasing;

using UnityEngine;

public class UIButton : MonoBehaviour
{
    public float pressScale = 1.25f;

    public bool ignoreTimescale;

    protected bool _buttonEnabled;

    protected GoKitLite.TweenReference _tweenReference;
    protected Vector3 _defaultScale;

    public virtual bool buttonEnabled
    {
        get { return _buttonEnabled; }
        set { _buttonEnabled = value; }
    }

    protected virtual void Awake()
    {
        // The scale is captured once, so pressed sizes are relative. For example, a scale of 1
        // with a pressScale of 1.25 gives 1.25.
        _defaultScale = transform.localScale;
        buttonEnabled = true;
    }

    protected virtual void OnPress(PressInfo p)
    {
        if (!_buttonEnabled)
            return;

        PressScale(p.pressed);
    }

    protected virtual void OnClick()
    {
        if (!_buttonEnabled)
            return;

        PressScale(false);
    }

    protected virtual void PressScale(bool pressed)
    {
        // Stopping the running tween keeps quick press/release pairs from running two scale tweens
        // at once. The new 0.05 s tween can follow ignoreTimescale, so it can still run while the
        // game is paused.
        _tweenReference.stop(false);

        Vector3 scaleTo = pressed ? _defaultScale * pressScale : _defaultScale;
        _tweenReference = GoKitLite.instance.scaleTo(transform, 0.05f, scaleTo, 0, Quadratic.EaseOut, false, ignoreTimescale).getReference();
    }
}
