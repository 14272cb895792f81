// Stand-in for the GoKitLite tween library: a small working tween runner on the engine's frame loop (a hidden object
// made on first use of GoKitLite.instance) with the tweens the game starts: localScale, localPosition, Euler rotation
// (angles interpolated as numbers) and custom actions, delay, easing, Restart loops (forever), scaled or unscaled time
// and one completion handler. No other tween kinds or loop types; tweens on destroyed targets are dropped, and all
// tweens end with the engine's objects (EngineHost.Reset).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoKitLite : MonoBehaviour
{
	public enum LoopType
	{
		Restart
	}

	public class Tween
	{
		internal Transform target;
		internal float duration, delay, elapsed;
		internal Func<float, float> ease;
		internal bool ignoreTimeScale, loop, stopped;
		internal Func<Transform, Action<Transform, float>> begin;
		internal Action<Transform, float> apply;
		internal Action onComplete;

		public Tween setCompletionHandler(Action handler)
		{
			onComplete = handler;
			return this;
		}

		public Tween setLoopType(LoopType loopType)
		{
			loop = true;
			return this;
		}

		public TweenReference getReference()
		{
			return new TweenReference(this);
		}
	}

	/// <summary>A handle on a tween; stopping a default handle or an ended tween does nothing.</summary>
	public struct TweenReference
	{
		readonly Tween _tween;

		internal TweenReference(Tween tween)
		{
			_tween = tween;
		}

		public void stop(bool bringToCompletion = false)
		{
			if (_tween == null || _tween.stopped)
			{
				return;
			}
			if (bringToCompletion && _tween.target != null)
			{
				(_tween.apply ?? _tween.begin(_tween.target))(_tween.target, 1f);
			}
			_tween.stopped = true;
		}
	}

	static GoKitLite _instance;

	readonly List<Tween> _tweens = new List<Tween>();

	public static GoKitLite instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("GoKitLite");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<GoKitLite>();
			}
			return _instance;
		}
	}

	public Tween scaleTo(Transform trans, float duration, Vector3 targetScale, float delay, Func<float, float> ease, bool isRelative = false, bool ignoreTimeScale = false)
	{
		return Add(trans, duration, delay, ease, ignoreTimeScale, t =>
		{
			Vector3 from = t.localScale, to = isRelative ? from + targetScale : targetScale;
			return (x, e) => x.localScale = from + (to - from) * e;
		});
	}

	public Tween localPositionTo(Transform trans, float duration, Vector3 targetPosition, float delay, Func<float, float> ease, bool isRelative = false, bool ignoreTimeScale = false)
	{
		return Add(trans, duration, delay, ease, ignoreTimeScale, t =>
		{
			Vector3 from = t.localPosition, to = isRelative ? from + targetPosition : targetPosition;
			return (x, e) => x.localPosition = from + (to - from) * e;
		});
	}

	public Tween rotationTo(Transform trans, float duration, Vector3 targetEulers, float delay, Func<float, float> ease, bool isRelative = false, bool ignoreTimeScale = false)
	{
		return Add(trans, duration, delay, ease, ignoreTimeScale, t =>
		{
			Vector3 from = t.eulerAngles, to = isRelative ? from + targetEulers : targetEulers;
			return (x, e) => x.eulerAngles = from + (to - from) * e;
		});
	}

	public Tween customAction(Transform trans, float duration, Action<Transform, float> action, float delay, Func<float, float> ease, bool ignoreTimeScale = false)
	{
		return Add(trans, duration, delay, ease, ignoreTimeScale, t => action);
	}

	Tween Add(Transform trans, float duration, float delay, Func<float, float> ease, bool ignoreTimeScale, Func<Transform, Action<Transform, float>> begin)
	{
		Tween tween = new Tween { target = trans, duration = duration, delay = delay, ease = ease, ignoreTimeScale = ignoreTimeScale, begin = begin };
		_tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (Tween tween in _tweens.ToArray())
		{
			if (tween.stopped || tween.target == null)
			{
				_tweens.Remove(tween);
				continue;
			}
			tween.elapsed += tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			float run = tween.elapsed - tween.delay;
			if (run < 0f)
			{
				continue;
			}
			if (tween.apply == null)
			{
				tween.apply = tween.begin(tween.target);
			}
			if (tween.loop && run >= tween.duration)
			{
				run %= tween.duration;
				tween.elapsed = tween.delay + run;
			}
			if (run < tween.duration)
			{
				tween.apply(tween.target, tween.ease(run / tween.duration));
				continue;
			}
			tween.apply(tween.target, tween.ease(1f));
			tween.stopped = true;
			_tweens.Remove(tween);
			if (tween.onComplete != null)
			{
				tween.onComplete();
			}
		}
	}
}
