/*
 * Popup for asking friends for lives. It shows the request view when the friends list has anyone
 * and the invite view when it is empty, resets the picker with everything selected on each show,
 * and sends one request to the chosen users before hiding.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRequestLives : TweenVisible
{
	public GameObject requestDisplay;
	public GameObject inviteDisplay;
	public UIFriendSelectorList friendsList;
	public Button sendButton;
	public Toggle selectAll;

	protected override void Start()
	{
		base.Start();
		SZ3Facebook.onFriendsRefreshed += OnFriendsListRefreshed;
	}

	private void OnDestroy()
	{
		SZ3Facebook.onFriendsRefreshed -= OnFriendsListRefreshed;
	}

	private void Update()
	{
		// Polled every frame, so the send button is enabled only while at least one friend is
		// ticked; it is assigned only when the state changes.
		bool buttonShouldBeActive = friendsList.GetSelectedFriendCount() > 0;
		if (buttonShouldBeActive != sendButton.interactable)
		{
			sendButton.interactable = buttonShouldBeActive;
		}
	}

	public override void Show(System.Action callback = null, float additionalDelay = 0f)
	{
		friendsList.Reset();
		selectAll.isOn = true;

		base.Show(callback, additionalDelay);
	}

	public void RequestLives()
	{
		SZ3Facebook.RequestLives(friendsList.GetSelectedUsers());

		Hide();
	}

	public void InviteFriends()
	{
		SZ3Facebook.InviteFriendsDialogue("invite_dialogue");
	}

	protected void OnFriendsListRefreshed()
	{
		requestDisplay.SetActive(SZ3Facebook.facebookFriends.Count > 0);
		inviteDisplay.SetActive(SZ3Facebook.facebookFriends.Count == 0);
	}
}
