/*
 * Popup asking for a review. Each show resets to the bribe screen and stores a close callback;
 * opening the store review page or the email composer both close the popup, and closing passes the
 * stored callback to Hide.
 */
using UnityEngine;

public class UIReviewBribe : TweenVisible
{
	public TweenVisibleBase bribeScreen;
	public TweenVisibleBase emailScreen;
	public TweenVisibleBase reviewScreen;

	protected System.Action _closeCallback;

	public void ShowWithCloseCallback(System.Action closeCallback)
	{
		bribeScreen.visible = true;
		emailScreen.visible = false;
		reviewScreen.visible = false;
		_closeCallback = closeCallback;
		Show();
	}

	public void ReviewApp()
	{
		EtceteraAndroid.openReviewPageInPlayStore(false);

		Close();
	}

	public void Email()
	{
		EtceteraAndroid.showEmailComposer(
			"contact@studio.example",
			"Stupid Zombies 3 Feedback",
			string.Empty,
			false);

		Close();
	}

	public void Close()
	{
		Hide(_closeCallback);
	}
}
