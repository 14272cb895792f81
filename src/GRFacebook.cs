/*
 * Wraps Facebook SDK calls and turns their callbacks into static events. Initialize has to run
 * first: its callback sets initialized, which loggedIn also requires, and then raises
 * onInitialized. Login raises onLoginBegin before the SDK asks, and OnLogin later raises one login
 * outcome; Logout raises onLoggedOut straight after the SDK logout. API and both AppRequest
 * overloads pass their arguments straight to FB.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Wrapper over the Facebook SDK: init, login and logout as events, and the Graph and request calls.
/// </summary>
public static class GRFacebook
{
	/// <summary>
	/// Every event is raised only when it has at least one subscriber, so raising with none is a
	/// no-op.
	/// </summary>
	public static event Action onInitialized;
	public static event Action onLoginBegin;
	public static event Action onLoggedIn;
	public static event Action onLoggedInFailed;
	public static event Action onLoggedInCancelled;
	public static event Action onLoggedOut;
	public static event Action onUpdatedPermissions;

	public static bool initialized { get; private set; }

	/// <summary>
	/// Reads false until the init callback has run, without asking FB.IsLoggedIn at all.
	/// </summary>
	public static bool loggedIn
	{
		get { return initialized && FB.IsLoggedIn; }
	}

	public static void Initialize()
	{
		FB.Init(OnInitComplete);
	}

	public static void Login(List<string> permissions)
	{
		if (onLoginBegin != null)
		{
			onLoginBegin();
		}

		// The result comes back through OnLogin, which picks the outcome event to raise.
		FB.LogInWithReadPermissions(permissions, OnLogin);
	}

	public static void Logout()
	{
		FB.LogOut();

		if (onLoggedOut != null)
		{
			onLoggedOut();
		}
	}

	/// <summary>
	/// Asks again for the given permissions; success raises only onUpdatedPermissions.
	/// </summary>
	public static void UpdatePermissions(List<string> permissions)
	{
		FB.LogInWithReadPermissions(permissions, OnUpdatePermissions);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
	{
		FB.API(query, method, callback, formData);
	}

	public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data, string title, FacebookDelegate<IAppRequestResult> callback)
	{
		FB.AppRequest(message, actionType, objectId, to, data, title, callback);
	}

	public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
	{
		FB.AppRequest(message, to, filters, excludeIds, maxRecipients, data, title, callback);
	}

	private static void OnInitComplete()
	{
		initialized = true;

		if (onInitialized != null)
		{
			onInitialized();
		}
	}

	private static void OnLogin(ILoginResult result)
	{
		// Exactly one outcome is raised.
		Action outcome = onLoggedIn;
		// Cancelling wins over an error, and a result with no error still counts as failed when FB
		// does not report a logged-in user.
		if (result.Cancelled)
		{
			outcome = onLoggedInCancelled;
		}
		else if (!string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn)
		{
			Debug.Log("Facebook login failed: " + result.Error);
			outcome = onLoggedInFailed;
		}

		if (outcome != null)
		{
			outcome();
		}
	}

	private static void OnUpdatePermissions(ILoginResult result)
	{
		// A cancelled or failed request only logs and raises nothing, so listeners keep the
		// permissions they had.
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Facebook permissions not updated: " + result.Error);
			return;
		}

		if (onUpdatedPermissions != null)
		{
			onUpdatedPermissions();
		}
	}
}
