/*
 * Exercises the Facebook layer against a JSON social graph. Social.Start puts the graph's path in
 * the FACEBOOK_GRAPH environment variable before SZ3Facebook and GRCognito initialize. Social
 * steps the engine at 30 frames a second, builds UI components on RectTransform objects, and reads
 * pending request ids and the last request sent through FB. SocialTest clears the variable on
 * Dispose. The tests cover login, failed login, gifts of lives, deletes, asks, invites and logout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>Starts the social services as the menu does; the test graph has Ann with friends Bob, Cy and Di.</summary>
static class Social
{
	public static void Start(bool graph = true)
	{
		// Passing null removes the variable. The failed-login test uses this to run without a
		// graph.
		Environment.SetEnvironmentVariable("FACEBOOK_GRAPH", graph ? Path.Combine(AppContext.BaseDirectory, "data/social/graph.json") : null);
		SZ3Facebook.Initialize();
		GRCognito.Initialize();
		Step(3);
	}

	public static void Login(string source = "test")
	{
		SZ3Facebook.Login(source);
		// Login answers arrive over frames. Twelve steps are what the tests wait before reading
		// the user, friends and requests.
		Step(12);
	}

	public static void Step(int n)
	{
		for (int i = 0; i < n; i++)
			EngineHost.Step(1f / 30f);
	}

	/// <summary>
	/// The RectTransform is added before T so UI components sit on a UI transform. The object is
	/// active, so T's Awake runs inside AddComponent.
	/// </summary>
	public static T Ui<T>(string name = "ui") where T : Component
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		return go.AddComponent<T>();
	}

	public static string[] Requests()
	{
		return SZ3Facebook.facebookRequests.Select(r => r.id).ToArray();
	}

	public static Dictionary<string, object> LastSent()
	{
		// Last throws on an empty list, so call this only after a request has been sent.
		return FB.sentRequests.Last();
	}
}

/// <summary>Leaves no graph behind for the tests that follow.</summary>
public abstract class SocialTest : GameTest, IDisposable
{
	/// <summary>
	/// new hides GameTest.Dispose. Because SocialTest re-implements IDisposable, disposal through
	/// the interface reaches this method, which then runs the base cleanup.
	/// </summary>
	public new void Dispose()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_GRAPH", null);
		base.Dispose();
	}
}

public class J11_SocialTests : SocialTest
{
	[Fact]
	public void J11_LoginFillsUserFriendsAndRequestsAndAGiftGivesOneLifeADay()
	{
		Social.Start();
		UIFacebookButton button = Social.Ui<UIFacebookButton>();
		Assert.True(button.gameObject.activeSelf);
		button.OnClick();
		Frames(12);
		Assert.False(button.gameObject.activeSelf);
		Assert.Equal("Ann", SZ3Facebook.user.firstName);
		Assert.Equal(new[] { "Bob", "Cy", "Di" }, SZ3Facebook.facebookFriends.Select(f => f.firstName));
		// Bob's second gift and the request of no kind are deleted.
		Assert.Equal(new[] { "r1", "r3" }, Social.Requests());
		Assert.Equal("Bob", SZ3Facebook.facebookRequests[0].sender.firstName);

		_TEMP_Progress.energy.Use();
		int energy = _TEMP_Progress.energy.energy;
		// Accepting the first gift raises energy by exactly one, removes r1, and sends data "1"
		// back to the sender's id 200.
		SZ3Facebook.facebookRequests[0].Accept();
		Frames(3);
		Assert.Equal(energy + 1, _TEMP_Progress.energy.energy);
		Assert.Equal(new[] { "r3" }, Social.Requests());
		Assert.Equal("1", Social.LastSent()["data"]);
		Assert.Equal(new object[] { "200" }, (List<object>)Social.LastSent()["to"]);

		// The next run the server still holds Bob's gifts: within the day they go unaccepted.
		Restart();
		_TEMP_Progress.energy.Use();
		energy = _TEMP_Progress.energy.energy;
		Social.Start();
		Social.Login();
		Assert.Equal(new[] { "r3" }, Social.Requests());
		Assert.Equal(energy, _TEMP_Progress.energy.energy);
	}

	[Fact]
	public void ADestroyedUserViewIsNoLongerRedrawn()
	{
		SZ3FacebookUser user = new SZ3FacebookUser(new Dictionary<string, object> { { "first_name", "Bob" } });
		UIFacebookUser view = Social.Ui<UIFacebookUser>();
		view.userImage = Social.Ui<UnityEngine.UI.Image>();
		view.userName = Social.Ui<UnityEngine.UI.Text>();
		view.user = user;
		Assert.Equal("Bob", view.userName.text);
		// Destroy takes effect only after the frame, so one frame is stepped before Refresh. The
		// destroyed view then keeps the old name.
		UnityEngine.Object.Destroy(view.gameObject);
		Frames(1);
		user.Refresh(new Dictionary<string, object> { { "first_name", "Rob" } });
		Assert.Equal("Bob", view.userName.text);
	}

	[Fact]
	public void LoginWithoutGraphFailsOnceAndTheButtonComesBack()
	{
		Social.Start(false);
		List<string> events = new List<string>();
		GRFacebook.onLoginBegin += () => events.Add("begin");
		GRFacebook.onLoggedIn += () => events.Add("in");
		GRFacebook.onLoggedInFailed += () => events.Add("failed");
		GRFacebook.onLoggedInCancelled += () => events.Add("cancelled");
		UIFacebookButton button = Social.Ui<UIFacebookButton>();
		// Without a graph the login fires begin and failed once each. The button shows again and
		// the user stays uninitialized.
		button.OnClick();
		Frames(12);
		Assert.Equal(new[] { "begin", "failed" }, events);
		Assert.True(button.gameObject.activeSelf);
		Assert.False(GRFacebook.loggedIn);
		Assert.False(SZ3Facebook.user.initialized);
	}

	[Fact]
	public void NeedsAndDeletesGiveNoLifeAndOnlyAnsweredNeedsSendOne()
	{
		Social.Start();
		Social.Login();
		_TEMP_Progress.energy.Use();
		int energy = _TEMP_Progress.energy.energy;
		int sent = FB.sentRequests.Count;

		// Deleting r1 sends nothing and leaves only r3.
		SZ3Facebook.facebookRequests[0].Delete();
		Frames(3);
		Assert.Equal(new[] { "r3" }, Social.Requests());
		Assert.Equal(sent, FB.sentRequests.Count);

		// Accepting r3, an ask, gives no energy and sends a SEND request back to its sender, 300.
		SZ3Facebook.AcceptAllRequests();
		Frames(3);
		Assert.Empty(Social.Requests());
		Assert.Equal(energy, _TEMP_Progress.energy.energy);
		Assert.Equal(new object[] { "300" }, (List<object>)Social.LastSent()["to"]);
		Assert.Equal("SEND", Social.LastSent()["action_type"]);

		// A request gone from the server counts as failed and stays listed.
		SZ3Facebook.facebookRequests.Add(new SZ3FacebookRequest(new Dictionary<string, object> { { "id", "r1" }, { "data", "1" } }));
		SZ3Facebook.facebookRequests[0].Accept();
		Frames(3);
		Assert.Equal(new[] { "r1" }, Social.Requests());
		Assert.Equal(energy, _TEMP_Progress.energy.energy);
	}

	[Fact]
	public void InvitesNeedThreeFriendsAndLifeRequestsGoToTheChosenOnes()
	{
		Social.Start();
		string result = null;
		// Before login the invite dialogue calls its failure callback synchronously. After login
		// its success arrives within three frames.
		SZ3Facebook.Invite3FriendsDialogue(() => result = "ok", () => result = "failed", "test");
		Assert.Equal("failed", result);

		Social.Login();
		SZ3Facebook.Invite3FriendsDialogue(() => result = "ok", () => result = "failed", "test");
		Frames(3);
		Assert.Equal("ok", result);

		// One ASKFOR request with data "2" goes to the ids of both chosen friends, in list order.
		SZ3Facebook.RequestLives(SZ3Facebook.facebookFriends.Take(2).ToList());
		Frames(3);
		Assert.Equal("ASKFOR", Social.LastSent()["action_type"]);
		Assert.Equal("2", Social.LastSent()["data"]);
		Assert.Equal(new object[] { "200", "300" }, (List<object>)Social.LastSent()["to"]);

		// The logout button shows while logged in. Clicking it empties the friends list and hides
		// the button.
		UIFacebookLogoutButton logout = Social.Ui<UIFacebookLogoutButton>();
		Assert.True(logout.gameObject.activeSelf);
		logout.OnClick();
		Frames(3);
		Assert.Empty(SZ3Facebook.facebookFriends);
		Assert.False(logout.gameObject.activeSelf);
	}
}
