// Stand-in for the Heyzap ads SDK (HeyzapAds, HZIncentivizedAd, HZInterstitialAd), the calls the game makes.
// It shows no ads, plays no audio and reaches no network. Calls are handled in order on later frames by a hidden
// object on the engine's frame loop, one ad state a frame: fetch makes the ad available ("available"; "fetch_failed"
// before HeyzapAds.start); show plays a fetched ad ("show", "audio_starting", "audio_finished", for a rewarded video
// then "incentivized_result_complete", then "hide"), or reports "failed" when none was fetched.
// Test-only: HZIncentivizedAd.testCloseEarly() makes the viewer close the next video before its end, which then reports
// "incentivized_result_incomplete". The state ends with the engine's objects (EngineHost.Reset).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void start(string publisherId, int flags)
		{
			HZDevice.Get().started = true;
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		const string tag = "default";

		public static void setDisplayListener(AdDisplayListener listener) { HZDevice.Get().videoListener = listener; }
		public static bool isAvailable() { return HZDevice.Get().available.Contains(null); }
		public static void fetch() { HZDevice.Get().Fetch(null, Send); }
		public static void show() { HZDevice.Get().Show(null, Send); }

		/// <summary>Test-only: the viewer closes the next video before its end.</summary>
		public static void testCloseEarly() { HZDevice.Get().closeEarly = true; }

		static void Send(string state)
		{
			AdDisplayListener listener = HZDevice.Get().videoListener;
			if (listener != null) listener(state, tag);
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		public static void setDisplayListener(AdDisplayListener listener) { HZDevice.Get().interstitialListener = listener; }
		public static bool isAvailable(string tag) { return HZDevice.Get().available.Contains(tag); }
		public static void fetch(string tag) { HZDevice.Get().Fetch(tag, state => Send(state, tag)); }
		public static void show(string tag) { HZDevice.Get().Show(tag, state => Send(state, tag)); }

		static void Send(string state, string tag)
		{
			AdDisplayListener listener = HZDevice.Get().interstitialListener;
			if (listener != null) listener(state, tag);
		}
	}

	/// <summary>The device side: fetched ads (null is the rewarded video, else an interstitial tag) and pending states.</summary>
	internal class HZDevice : MonoBehaviour
	{
		static HZDevice _device;

		internal bool started, closeEarly;
		internal HZIncentivizedAd.AdDisplayListener videoListener;
		internal HZInterstitialAd.AdDisplayListener interstitialListener;
		internal readonly HashSet<string> available = new HashSet<string>();
		readonly Queue<Action> _steps = new Queue<Action>(), _due = new Queue<Action>();

		internal static HZDevice Get()
		{
			if (_device == null)
			{
				GameObject go = new GameObject("Heyzap");
				DontDestroyOnLoad(go);
				_device = go.AddComponent<HZDevice>();
			}
			return _device;
		}

		internal void Fetch(string key, Action<string> send)
		{
			_steps.Enqueue(() =>
			{
				if (!started)
				{
					send("fetch_failed");
					return;
				}
				available.Add(key);
				send("available");
			});
		}

		internal void Show(string key, Action<string> send)
		{
			_steps.Enqueue(() =>
			{
				if (!available.Remove(key))
				{
					send("failed");
					return;
				}
				send("show");
				_steps.Enqueue(() => send("audio_starting"));
				_steps.Enqueue(() => send("audio_finished"));
				if (key == null)
				{
					_steps.Enqueue(() =>
					{
						bool closed = closeEarly;
						closeEarly = false;
						send(closed ? "incentivized_result_incomplete" : "incentivized_result_complete");
					});
				}
				_steps.Enqueue(() => send("hide"));
			});
		}

		void Update()
		{
			if (_due.Count > 0)
			{
				_due.Dequeue()();
			}
		}

		void LateUpdate()
		{
			while (_steps.Count > 0)
			{
				_due.Enqueue(_steps.Dequeue());
			}
		}
	}
}
