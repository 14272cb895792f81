/*
 * Checks the Halloween spooky-mode prompt and jump scare over simulated app restarts. The popup
 * appears only past first launch, at Halloween, and only once, and answering yes saves the choice.
 * The jump scare removes itself outside Halloween and otherwise freezes time once.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J30_SpookyModeTests : GameTest
{
	/// <summary>
	/// Makes the popup live and runs one step so it can decide whether to show.
	/// </summary>
	static UISpookyModePopup Popup()
	{
		UISpookyModePopup p = Ui.Make<UISpookyModePopup>();
		p.background = Ui.Panel();
		Ui.Live(p);
		Ui.Step(1);
		return p;
	}

	[Fact]
	public void J30_PromptOnlyAtHalloweenNotOnFirstLaunchAndOnce()
	{
		bool halloween = Holidays.isHalloween;
		// With no saved progress, a first launch shows no prompt.
		Assert.False(Popup().visible);
		Ui.Save(f => f.SetInt(SZ3ProgressData.currentLevelKey, 0));
		Restart();

		UISpookyModePopup popup = Popup();
		Assert.Equal(halloween, popup.visible);
		Assert.Equal(halloween, popup.background.visible);
		popup.YesClicked();
		Ui.Step();
		Assert.False(popup.visible || popup.background.visible);
		// Yes stores the key as 1 even outside Halloween, while spookyMode turns on only at
		// Halloween.
		Assert.Equal(1, PlayerPrefs.GetInt(UIJumpScare.spookyModeKey, 0));
		Assert.Equal(halloween, UIJumpScare.spookyMode);

		Restart();
		// Once answered, the prompt stays hidden after a restart.
		Assert.False(Popup().visible);
		UIJumpScare scare = Ui.Make<UIJumpScare>();
		scare.flickerObject = Ui.Go(scare);
		scare.happyHalloweenObject = Ui.Go(scare);
		scare.scareImage = Ui.Make<Image>(scare);
		scare.scream = scare.partyHorn = Ui.Make<AudioSource>(scare);
		Ui.Live(scare);
		Ui.Step(1);
		// Outside Halloween the scare removes itself; at Halloween it scares once, in real time.
		Assert.Equal(halloween, scare != null);
		if (halloween)
		{
			scare.HoldingFire(1);
			scare.ReleaseFire();
			Assert.Equal(0f, Time.timeScale);
			Ui.Step(180);
			// The scare pauses time at 0 and restores 1 within 180 steps, then turns spooky mode
			// off.
			Assert.Equal(1f, Time.timeScale);
			Assert.False(UIJumpScare.spookyMode);
		}
	}
}
