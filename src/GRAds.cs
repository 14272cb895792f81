/*
 * Wraps Heyzap rewarded video ads. Initialize starts the SDK, registers OnAdShown as the display
 * listener and begins the first fetch. ShowVideoAd stores the caller's callback and shows an ad,
 * and OnAdShown turns the SDK's state strings into updates to fetchingAd, refetches, audio muting,
 * and one call of the stored callback. That callback gets (true, true) on a completed view,
 * (false, true) on an incomplete one, and (false, false) when nothing could be shown.
 */
using System;
using UnityEngine;

/// <summary>
/// Ad class.
/// 
/// This will handle all Ad related issues.
/// 
/// This calls HeyzapAds to display ads.
/// 
/// These settings need to be adjusted in heyzap to track
/// analytics for Ad placements.
/// 
/// </summary>
public class GRAds {

	public static event Action<bool> onGameSoundToggled;

	public static bool videoAvailable
	{
		get{return Heyzap.HZIncentivizedAd.isAvailable();}
	}

	public static bool fetchingAd { get; protected set; }

	/// <summary>
	/// Held from ShowVideoAd until OnAdShown reports a result for that show.
	/// </summary>
	protected static Action<bool, bool> _adShownCallback;

	/// <summary>
	/// Listener volume saved on audio_starting and put back on audio_finished.
	/// </summary>
	protected static float _previousVolume;

	public static void Initialize()
	{
		//Start Heyzap
		Heyzap.HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		// The listener is set before the first fetch, so the states from that fetch reach
		// OnAdShown.
		Heyzap.HZIncentivizedAd.setDisplayListener( new Heyzap.HZIncentivizedAd.AdDisplayListener( OnAdShown ) );
		
		Heyzap.HZIncentivizedAd.fetch();
		fetchingAd = true;
	}


	public static void ShowVideoAd(Action<bool, bool> callback)
	{
		// With no ad loaded, the callback is answered at once and any pending callback is left as
		// it is.
		if(!Heyzap.HZIncentivizedAd.isAvailable())
		{
			if(callback != null)
			{
				callback(false, false);
			}
			return;
		}

		// Replaces any callback still pending from an earlier show.
		_adShownCallback = callback;

		Heyzap.HZIncentivizedAd.show();
	}

	protected static void OnAdShown( string adState, string adTag)
	{
		if( adState == "failed" )
		{
			string claim = Language.Get ("CLAIM_REWARD");
			string error = Language.Get ("REWARD_ERROR");
			string ok = Language.Get ("OK");
			
			EtceteraAndroid.showAlert(claim, error, ok );

			// The field is cleared before the call, so the callback runs at most once and can
			// safely start another show.
			Action<bool, bool> callback = _adShownCallback;
			_adShownCallback = null;
			
			if(callback != null)
			{
				callback(false, false);
			}
			return;
		}

		if( adState == "available" )
		{
			fetchingAd = false;
			return;
		}

		if( adState == "fetch_failed" )
		{
			fetchingAd = false;
			return;
		}

		if( adState == "incentivized_result_complete" )
		{
			// Fetching right away keeps an ad ready for the next show.
			Heyzap.HZIncentivizedAd.fetch();
			fetchingAd = true;

			Action<bool, bool> callback = _adShownCallback;
			_adShownCallback = null;

			if(callback != null)
			{
				callback(true, true);
			}
			return;
		}
		
		if( adState == "incentivized_result_incomplete" )
		{
			Heyzap.HZIncentivizedAd.fetch();
			fetchingAd = true;

			Action<bool, bool> callback = _adShownCallback;
			_adShownCallback = null;
			
			if(callback != null)
			{
				callback(false, true);
			}
			
			return;
		}

		if( adState == "audio_starting" )
		{
			// For example, a volume of 0.8 is saved, the listener is muted to 0, and 0.8 comes
			// back on audio_finished.
			_previousVolume = AudioListener.volume;
			AudioListener.volume = 0;

			if(onGameSoundToggled != null)
			{
				onGameSoundToggled(false);
			}


			return;
		}
		
		if( adState == "audio_finished" )
		{
			AudioListener.volume = _previousVolume;

			if(onGameSoundToggled != null)
			{
				onGameSoundToggled(true);
			}
			return;
		}
		

	}

}
