/*
 * Plays named Animator states to show, hide or reset a UI element, and keeps one-shot callbacks
 * for the end of each transition. Each Show overload replaces both stored callbacks before playing
 * the shown state. Hide replaces only the hide callback, and only when one is passed. OnShown and
 * OnHidden each run their stored callback at most once and then clear it.
 */
using System;
using UnityEngine;

public class UIAnimateVisible : MonoBehaviour
{
    public const string defaultAnim = "Default";
    public const string showAnim = "Shown";
    public const string hideAnim = "Hidden";
    protected Animator _animator;
    protected Action _onShown;
    protected Action _onHidden;

    protected virtual void Awake()
    {
        // Show, Hide and the protected DoShow/DoHide use this reference with no null check, so
        // they need Awake to have run first.
        _animator = GetComponent<Animator>();
    }

    public virtual void Show()
    {
        // Clearing both callbacks stops callbacks left over from an earlier Show from firing at
        // the end of this transition.
        _onShown = null;
        _onHidden = null;

        DoShow();
    }

    public virtual void Show(Action showCallback)
    {
        _onShown = showCallback;
        _onHidden = null;

        DoShow();
    }

    public virtual void Show(Action showCallback, Action hideCallback)
    {
        _onShown = showCallback;
        _onHidden = hideCallback;

        DoShow();
    }

    /// <summary>
    /// Keeps any hide callback stored by an earlier Show(show, hide), so that callback still runs
    /// when the hide finishes.
    /// </summary>
    public virtual void Hide()
    {
        DoHide();
    }

    public virtual void Hide(Action hideCallback)
    {
        _onHidden = hideCallback;

        DoHide();
    }

    public virtual void Reset()
    {
        // The editor also sends Reset, before Awake has found the Animator.
        if (_animator != null)
        {
            _animator.Play(defaultAnim);
        }
    }

    protected virtual void DoShow()
    {
        _animator.Play(showAnim);
    }

    protected virtual void DoHide()
    {
        _animator.Play(hideAnim);
    }

    protected virtual void OnShown()
    {
        Action onShown = _onShown;
        // The field is cleared before the call so a callback that starts a new Show or Hide can
        // store fresh callbacks without having them wiped afterwards.
        _onShown = null;
        if (onShown != null)
        {
            onShown();
        }
    }

    protected virtual void OnHidden()
    {
        Action onHidden = _onHidden;
        _onHidden = null;
        if (onHidden != null)
        {
            onHidden();
        }
    }
}
