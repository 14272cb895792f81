using System;
using UnityEngine;

/// <summary>
/// Something that tweens in and out of view; the callback runs once when the tween ends, while
/// visible changes at the call.
/// </summary>
public abstract class TweenVisibleBase : MonoBehaviour
{
	protected bool _visible;

	/// <summary>
	/// Setting it snaps to the state without a tween.
	/// </summary>
	public abstract bool visible { get; set; }

	public abstract void Show(Action callback = null, float additionalDelay = 0f);

	public abstract void Hide(Action callback = null, float additionalDelay = 0f);

	// Overrides that declare no defaults hide the base defaults inside their own class, so the short
	// forms are spelled out; they still go through the virtual ones.
	public void Show()
	{
		Show(null, 0f);
	}

	public void Hide()
	{
		Hide(null, 0f);
	}
}
