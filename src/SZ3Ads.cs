using System;
using UnityEngine;

/// <summary>
/// Shoot'Em Zombies 3 Ad class.
/// 
/// This will handle all Ad related issues.
/// 
/// This calls HeyzapAds to display and track ad related requests 
/// from within the Shoot'Em Zombies 3 app.
/// 
/// These settings need to be adjusted in heyzap to track
/// analytics for Ad placements.
/// 
/// </summary>
public class SZ3Ads
{
	public static event Action<bool> onGameSoundToggled;

	//Control counter for how many plays between In-Game ads being shown.
	private const int SHOW_ADS_PLAYS = 2;
	/// <summary>
	/// Volume saved while an ad plays and restored afterwards.
	/// </summary>
	protected static float _previousVolume = 0;


	private static int _playCounter;

	public static void Initialize()
	{
		Debug.Log("Initialize");
		_playCounter = 0;
		
		//Start Heyzap
		Heyzap.HZInterstitialAd.setDisplayListener( new Heyzap.HZInterstitialAd.AdDisplayListener( AdListener ) );
		
		Heyzap.HZInterstitialAd.fetch("StartUp");
		Heyzap.HZInterstitialAd.fetch("NextLevel");
		Heyzap.HZInterstitialAd.fetch("RestartLevel");
		Heyzap.HZInterstitialAd.fetch("MainMenu");
	}

	/// <summary>
	/// On the very first launch no ad is shown; the key is only set so later launches show one.
	/// </summary>
	public static void Startup()
	{
		Debug.Log("Startup");
		if(PlayerPrefs.HasKey("adsfirststart"))
		{
			Heyzap.HZInterstitialAd.show("StartUp");
		}
		else
		{
			PlayerPrefs.SetInt("adsfirststart", 1);
		}
	}

	public static bool NextLevel(bool force = false)
	{
		Debug.Log ("Next Level");
		return ShowInGameAd("NextLevel", force);
	}

	public static bool RestartLevel(bool force = false)
	{
		Debug.Log ("Restart Level");
		return ShowInGameAd("RestartLevel", force);
	}

	public static bool ReturnToMenu(bool force = false)
	{
		Debug.Log ("Return to Menu");
		return ShowInGameAd("MainMenu", force);
	}

	/// <summary>
	/// An ad is shown every SHOW_ADS_PLAYS calls, e.g. on the second call when it is 2; force skips
	/// the count. The counter resets only when an ad is actually shown.
	/// </summary>
	static bool ShowInGameAd(string location, bool force)
	{
		if(force)
		{
			_playCounter = SHOW_ADS_PLAYS;
		}
		else
		{
			_playCounter += 1;	
		}
		
		if(_playCounter >= SHOW_ADS_PLAYS
		   && Heyzap.HZInterstitialAd.isAvailable(location) )
		{
			_playCounter = 0;			
			Heyzap.HZInterstitialAd.show(location);
			// The game is paused while an ad is on screen; the hide and failed states set the time
			// scale back to 1.
			Time.timeScale = 0;
			return true;
		}
		return false;
	}

	protected static void AdListener(string adState, string adTag)
	{
		if( adState.Equals("show") )
		{
			Time.timeScale = 0;
		}
		
		if( adState.Equals("hide") )
		{
			
			// Fetches again for that tag after the ad closes so the next call can show one.
			if(!Heyzap.HZInterstitialAd.isAvailable(adTag))
			{
				Heyzap.HZInterstitialAd.fetch(adTag);
			}
			
			Time.timeScale = 1;
		}
		
		if( adState.Equals("click") )
		{
			
		}
		
		if( adState.Equals("failed") )
		{
			
			if(!Heyzap.HZInterstitialAd.isAvailable(adTag))
			{
				Heyzap.HZInterstitialAd.fetch(adTag);
			}
			
			Time.timeScale = 1;
		}
		
		if( adState.Equals("available") )
		{
			
		}
		
		if( adState.Equals("fetch_failed") )
		{
			
		}
		
		if( adState.Equals("audio_starting") )
		{
			_previousVolume = AudioListener.volume;
			AudioListener.volume = 0;

			if(onGameSoundToggled != null)
			{
				onGameSoundToggled(false);
			}
		}
		
		if( adState.Equals("audio_finished") )
		{
			AudioListener.volume = _previousVolume;

			if(onGameSoundToggled != null)
			{
				onGameSoundToggled(true);
			}
		}
	}



}
