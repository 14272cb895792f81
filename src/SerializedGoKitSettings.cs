using System;
using UnityEngine;

/// <summary>
/// Timing and easing of a GoKitLite tween as set in the inspector. Its tweens run in real time, so
/// they also play while the game is paused.
/// </summary>
[Serializable]
public class SerializedGoKitSettings
{
	public enum Easing
	{
		Linear,
		QuadraticIn,
		QuadraticOut,
		QuadraticInOut,
		BackIn,
		BackOut,
		BounceOut
	}

	public float duration = 0.25f;
	public float delay;
	public Easing easing = Easing.QuadraticOut;

	/// <summary>
	/// Tweens rect from where it is to target's used values; onComplete runs once when it ends.
	/// </summary>
	public GoKitLite.TweenReference RectTweenTo(RectTransform rect, GoKitLiteRectSettings target, Action onComplete = null, float additionalDelay = 0f)
	{
		var from = new GoKitLiteRectSettings(target, rect);
		var tween = GoKitLite.instance.customAction(rect, duration, (t, v) => from.LerpTransform(rect, target, v), delay + additionalDelay, GetEase(), true);
		if (onComplete != null)
		{
			tween.setCompletionHandler(onComplete);
		}
		return tween.getReference();
	}

	protected Func<float, float> GetEase()
	{
		switch (easing)
		{
			case Easing.QuadraticIn: return GoKitLiteEasing.Quadratic.EaseIn;
			case Easing.QuadraticOut: return GoKitLiteEasing.Quadratic.EaseOut;
			case Easing.QuadraticInOut: return GoKitLiteEasing.Quadratic.EaseInOut;
			case Easing.BackIn: return GoKitLiteEasing.Back.EaseIn;
			case Easing.BackOut: return GoKitLiteEasing.Back.EaseOut;
			case Easing.BounceOut: return GoKitLiteEasing.Bounce.EaseOut;
			default: return GoKitLiteEasing.Linear.EaseNone;
		}
	}
}
