/*
 * Checks that the VIDEO freebie pays only for a video played to its end and mutes audio while the
 * video plays. Also checks that SZ3Ads interstitials stop time and mute audio until they close.
 * Launch initializes GRAds before SZ3Ads and then calls Startup.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Ads: GRAds rewarded videos behind the VIDEO freebie, and SZ3Ads interstitials.
/// </summary>
public class J09_AdsTests : GameTest
{
	[Fact]
	public void J09_VideoFreebieRewardsOnlyCompleteVideo()
	{
		SZ3IAP.Initialize();
		GRAds.Initialize();
		StoreItem video = GRInAppPurchase.items["VIDEO"];
		int gold = _TEMP_Progress.progress.gold.amount;
		// No video is loaded before frames are stepped, so this purchase is refused at once.
		Assert.False(video.available);
		video.Purchase();
		Assert.False(GRInAppPurchase.purchasingItem);

		Frames(2);
		Assert.True(video.available);
		video.Purchase();
		Frames(3);
		// Audio is muted during playback and restored one frame later, but the 10 gold arrives
		// only on the frame after that.
		Assert.Equal(0f, AudioListener.volume);
		Frames(1);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(gold, _TEMP_Progress.progress.gold.amount);
		Frames(1);
		Assert.Equal(gold + 10, _TEMP_Progress.progress.gold.amount);

		Frames(3);
		Assert.True(video.available);
		// testCloseEarly makes the next video close before its end. It pays nothing, clears the
		// purchasing flag and leaves the item available.
		Heyzap.HZIncentivizedAd.testCloseEarly();
		video.Purchase();
		Frames(8);
		Assert.Equal(gold + 10, _TEMP_Progress.progress.gold.amount);
		Assert.False(GRInAppPurchase.purchasingItem);
		Assert.True(video.available);
	}

	static void Launch()
	{
		GRAds.Initialize();
		SZ3Ads.Initialize();
		SZ3Ads.Startup();
	}

	[Fact]
	public void InterstitialEverySecondPlayPausesAndMutes()
	{
		Launch();
		Frames(10);
		Assert.Equal(1f, Time.timeScale);

		// The first play after launch (NextLevel) shows nothing, and the second (RestartLevel)
		// shows an interstitial. Time stops within the same call.
		Assert.False(SZ3Ads.NextLevel());
		Assert.True(SZ3Ads.RestartLevel());
		Assert.Equal(0f, Time.timeScale);
		Frames(3);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);
		Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);

		// Right after an interstitial, neither ReturnToMenu nor RestartLevel shows one.
		// RestartLevel(true) two frames later does.
		Assert.False(SZ3Ads.ReturnToMenu());
		Assert.False(SZ3Ads.RestartLevel());
		Frames(2);
		Assert.True(SZ3Ads.RestartLevel(true));
		Frames(6);

		Restart();
		Launch();
		// On a fresh run an interstitial appears on its own within seven frames of Launch, and
		// time runs again four frames later.
		Frames(7);
		Assert.Equal(0f, Time.timeScale);
		Frames(4);
		Assert.Equal(1f, Time.timeScale);
	}
}
