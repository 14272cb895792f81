/*
 * Survey popup whose continue button is enabled only while some toggle in the rating group is on,
 * checked every frame; Hide only passes through to the base.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISurvey : TweenVisible
{
	public ToggleGroup ratingButtons;
	public Button continueButton;
	public Toggle likeButton;
	public Toggle neutralButton;
	public Toggle dislikeButton;
	public InputField comment;

	public override void Hide(System.Action callback = null, float additionalDelay = 0f)
	{
		base.Hide(callback, additionalDelay);
	}

	private void Update()
	{
		bool buttonShouldBeActive = ratingButtons.AnyTogglesOn();
		if(continueButton.enabled != buttonShouldBeActive)
		{
			continueButton.enabled = buttonShouldBeActive;
		}
	}
}
