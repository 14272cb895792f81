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

	public override bool visible
	{
		get { return _visible; }
		set
		{
			// Snapping drops a running tween together with its callback.
			_tween.stop(false);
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
		_visible = true;
		TweenTo(_shownSettings, showSettings, callback, additionalDelay);
	}

	public override void Hide(Action callback = null, float additionalDelay = 0f)
	{
		_visible = false;
		TweenTo(hiddenSettings, hideSettings, callback, additionalDelay);
	}

	protected void TweenTo(GoKitLiteRectSettings target, SerializedGoKitSettings settings, Action callback, float additionalDelay)
	{
		// A new tween replaces the running one; the replaced callback never runs.
		_tween.stop(false);
		_callback = callback;
		_tween = settings.RectTweenTo(_rectTransform, target, OnTweenFinished, additionalDelay);
	}

	protected virtual void OnTweenFinished()
	{
		var callback = _callback;
		_callback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
