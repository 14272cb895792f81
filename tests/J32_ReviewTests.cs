/*
 * Checks the review bribe screens and the survey. The bribe hides its review screen on show and
 * opens the store review or an email, calling back once on each exit. The survey allows continuing
 * only while a rating toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J32_ReviewTests : GameTest
{
	[Fact]
	public void J32_ReviewPromptOpensOnBribeAndEachExitCallsBackOnce()
	{
		UIReviewBribe bribe = Ui.Make<UIReviewBribe>();
		bribe.bribeScreen = Ui.Make<TweenVisible>(bribe);
		bribe.emailScreen = Ui.Make<TweenVisible>(bribe);
		bribe.reviewScreen = Ui.Make<TweenVisible>(bribe);
		Ui.Live(bribe);
		// The review screen is set visible first so the test can check that ShowWithCloseCallback
		// hides it.
		bribe.reviewScreen.visible = true;
		int closed = 0;

		bribe.ShowWithCloseCallback(() => closed++);
		Assert.True(bribe.visible && bribe.bribeScreen.visible);
		Assert.False(bribe.emailScreen.visible || bribe.reviewScreen.visible);
		string log = Ui.Log(() => { bribe.ReviewApp(); bribe.ReviewApp(); Ui.Step(); });
		Assert.Contains("openReviewPageInPlayStore", log);
		Assert.False(bribe.visible);
		// The second ReviewApp adds nothing: one store call is expected and the callback runs
		// once.
		Assert.Equal(1, closed);

		bribe.ShowWithCloseCallback(() => closed++);
		log = Ui.Log(() => { bribe.Email(); Ui.Step(); });
		Assert.Contains("showEmailComposer", log);
		// The email exit closes the prompt and runs its own callback the same way.
		Assert.Equal(2, closed);
	}

	[Fact]
	public void SurveyContinuesOnlyWithARating()
	{
		UISurvey survey = Ui.Make<UISurvey>();
		survey.ratingButtons = Ui.Make<ToggleGroup>(survey);
		survey.continueButton = Ui.Make<Button>(survey);
		survey.likeButton = Ui.Make<Toggle>(survey);
		survey.dislikeButton = Ui.Make<Toggle>(survey);
		survey.likeButton.group = survey.dislikeButton.group = survey.ratingButtons;
		Ui.Live(survey).Show();
		Ui.Step(1);
		Assert.False(survey.continueButton.enabled);
		survey.likeButton.isOn = true;
		Ui.Step(1);
		Assert.True(survey.continueButton.enabled);
		survey.dislikeButton.isOn = true;
		survey.dislikeButton.isOn = false;
		Ui.Step(1);
		// With both toggles off again, there is no rating, so continue turns off.
		Assert.False(survey.continueButton.enabled);
	}
}
