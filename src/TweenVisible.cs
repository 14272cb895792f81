using System;
using UnityEngine;

/// <summary>
/// Panel that tweens between its scene layout (shown) and hiddenSettings (hidden), in real time so
/// it also works while the game is paused. It starts hidden.
/// </summary>
public class TweenVisible : TweenVisibleBase
{
	public GoKitLiteRectSettings hiddenSettings = new GoKitLiteRectSettings { scale = true, localScale = Vector3.zero };
	public SerializedGoKitSettings showSettings = new SerializedGoKitSettings();
	public SerializedGoKitSettings hideSettings = new SerializedGoKitSettings();

	protected RectTransform _rectTransform;
	protected GoKitLiteRectSettings _shownSettings;
	protected GoKitLite.TweenReference _tween;
	protected Action _callback;
	protected bool _tweening;

	public override bool visible
	{
		get { return _visible; }
		set
		{
			// Snapping drops a running tween together with its callback.
			_tween.stop(false);
			_tweening = false;
			_callback = null;
			_visible = value;
			(value ? _shownSettings : hiddenSettings).SnapTransform(_rectTransform);
		}
	}

	protected virtual void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();
		_shownSettings = new GoKitLiteRectSettings(hiddenSettings, _rectTransform);
		visible = false;
	}

	protected virtual void Start()
	{
	}

	public override void Show(Action callback = null, float additionalDelay = 0f)
	{
		TweenTo(true, callback, additionalDelay);
	}

	public override void Hide(Action callback = null, float additionalDelay = 0f)
	{
		TweenTo(false, callback, additionalDelay);
	}

	/// <summary>
	/// A call the way the running tween already goes keeps it, and a callback it brings takes the
	/// place of the pending one; a call the other way replaces the tween, and the replaced callback
	/// never runs.
	/// </summary>
	protected void TweenTo(bool show, Action callback, float additionalDelay)
	{
		if (_tweening && _visible == show)
		{
			if (callback != null)
			{
				_callback = callback;
			}
			return;
		}
		_visible = show;
		_tween.stop(false);
		_callback = callback;
		_tweening = true;
		_tween = (show ? showSettings : hideSettings).RectTweenTo(_rectTransform, show ? _shownSettings : hiddenSettings, OnTweenFinished, additionalDelay);
	}

	protected virtual void OnTweenFinished()
	{
		_tweening = false;
		var callback = _callback;
		_callback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
