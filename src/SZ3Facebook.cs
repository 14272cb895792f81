/*
 * Wraps GRFacebook in a static layer that keeps the logged-in user, a friend list and the incoming
 * app requests, refreshes them through Graph API queries, and sends or answers life requests.
 * Login leads to OnLoggedIn, which either fetches user, friends and requests in one query or first
 * asks for the friends permission and then loops back. A single _refreshing flag is shared by all
 * three refresh calls. A separate file holds the permission flag and per-sender times used to
 * refuse gifts during a one-day cooldown, and three events tell listeners about changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SZ3Facebook
{
	public const string fileName = "TheAntiSocialNetwork";

	public const string lifeId = "YOUR_LIFE_OBJECT_ID";

	/// <summary>
	/// This key is stored as true once the friends permission has been requested; nothing here sets
	/// it back to false.
	/// </summary>
	public const string requestedFriendsKey = "requestedFriends";

	/// <summary>
	/// One query returns the profile, up to 100 friends and up to 100 app requests; the other two
	/// queries fetch each part on its own.
	/// </summary>
	public const string userDataQuery = "/me?fields=id,first_name,last_name,picture,gender,friends.limit(100).fields(id,first_name,last_name,picture),apprequests.limit(100)";
	public const string userFriendsQuery = "/me?fields=friends.limit(100).fields(id,first_name,last_name,picture)";
	public const string userRequestsQuery = "/me?fields=apprequests.limit(100)";
	public const string userFields = "?fields=id,first_name,last_name,picture";

	public static event System.Action onUserRefreshed;
	public static event System.Action onFriendsRefreshed;
	public static event System.Action onRequestsRefreshed;

	public static SZ3FacebookUser user;
	public static List<SZ3FacebookUser> facebookFriends;
	public static List<SZ3FacebookRequest> facebookRequests;

	public static RemoteImageManager imageManager;

	/// <summary>
	/// It is shared by RefreshUserData, RefreshUserFriends and RefreshUserRequests. Each callback
	/// clears it first, so a second refresh of any kind is dropped until the first one answers.
	/// </summary>
	protected static bool _refreshing;

	/// <summary>
	/// Login sets it and OnLoggedIn defaults it to "Default". It is reported with the login
	/// analytics event, then cleared on failure, on cancel or after the event.
	/// </summary>
	protected static string _loginSource;

	/// <summary>
	/// Holds the permission flag and, keyed by sender id, the time until which new gifted-life
	/// requests from that sender are refused.
	/// </summary>
	protected static ObfuscatedFile _friendRequestTimes;

	public static void Initialize ()
	{
		// This must run before any other member, since the rest use the user, lists and file
		// created here without null checks.
		user = new SZ3FacebookUser();

		facebookFriends = new List<SZ3FacebookUser>(10);
		facebookRequests = new List<SZ3FacebookRequest>(10);

		_friendRequestTimes = new ObfuscatedFile(fileName);
		imageManager = new RemoteImageManager();

		GRFacebook.onInitialized += OnInitialized;
		GRFacebook.onLoggedIn += OnLoggedIn;
		GRFacebook.onLoggedInFailed += OnLoggedInFailed;
		GRFacebook.onLoggedInCancelled += OnLoggedInCancelled;
		GRFacebook.onLoggedOut += OnLoggedOut;
		GRFacebook.onUpdatedPermissions += OnRequestPermissions;
		GRFacebook.Initialize();
	}

	public static void Save ()
	{
		// Writes the file; OnAcceptRequest sets cooldown times without calling this.
		_friendRequestTimes.Save();
	}

	public static void Login (string source)
	{
		_loginSource = source;

		// Setting the flag before login sends OnLoggedIn straight to RefreshUserData. The
		// permission branch there runs only when no Login call has ever set the flag.
		if (!_friendRequestTimes.GetBool(requestedFriendsKey, false))
		{
			_friendRequestTimes.SetBool(requestedFriendsKey, true);
			_friendRequestTimes.Save();
		}

		GRFacebook.Login(new List<string>(){"user_friends"});
	}

	public static void Logout ()
	{
		GRFacebook.Logout();
	}

	// =====================================================
	// Data Requests
	// =====================================================

	public static void RefreshUserData ()
	{
		// A refresh is dropped, not queued, while any of the three refreshes is pending.
		if (_refreshing)
		{
			return;
		}

		_refreshing = true;
		GRFacebook.API(userDataQuery, Facebook.Unity.HttpMethod.GET, OnRefreshUserData, null);
	}

	public static void RefreshUserFriends ()
	{
		if (_refreshing)
		{
			return;
		}

		_refreshing = true;
		GRFacebook.API(userFriendsQuery, Facebook.Unity.HttpMethod.GET, OnRefreshUserFriends, null);
	}

	public static void RefreshUserRequests ()
	{
		if (_refreshing)
		{
			return;
		}

		_refreshing = true;
		GRFacebook.API(userRequestsQuery, Facebook.Unity.HttpMethod.GET, OnRefreshUserRequests, null);
	}

	// =====================================================
	// Friend Requests
	// =====================================================

	public static void InviteFriendsDialogue (string path)
	{
		if (!user.initialized)
		{
			return;
		}

		// The callback treats an error or no network as failure and shows an alert. Otherwise it
		// reads the recipient list under "to" and logs its size with path; a result without "to"
		// logs nothing.
		GRFacebook.AppRequest(user.firstName + " wants to play Stupid Zombies 3!", null, null, null, null, "", "Invite friends to play with you!", delegate (Facebook.Unity.IAppRequestResult result)
		{
			if (!string.IsNullOrEmpty(result.Error) || Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("Open friends failed: " + result.Error);
				string title = Language.Get("INVITE_FRIENDS");
				string message = Language.Get("FACEBOOK_ERROR");
				string ok = Language.Get("OK");
				EtceteraAndroid.showAlert(title, message, ok);
			}
			else
			{
				Dictionary<string, object> dic = result.ResultDictionary as Dictionary<string, object>;
				if (dic == null || !dic.ContainsKey("to"))
				{
					return;
				}

				List<object> to = dic["to"] as List<object>;
				if (to == null)
				{
					return;
				}

				SZ3Analytics.FacebookInviteFriendsEvent(to.Count, path);
			}
		});
	}

	/// <summary>
	/// Reports exactly one outcome. It calls onInviteFailed when not logged in, on error, with no
	/// recipient list, or with fewer than three recipients (two picked still fails), and
	/// onInviteSuccess otherwise.
	/// </summary>
	public static void Invite3FriendsDialogue (System.Action onInviteSuccess, System.Action onInviteFailed, string path)
	{
		if (!user.initialized)
		{
			if (onInviteFailed != null)
			{
				onInviteFailed();
			}
			return;
		}

		GRFacebook.AppRequest(user.firstName + " wants to play Stupid Zombies 3!", null, null, null, null, "", "Invite 3 friends to play!", delegate (Facebook.Unity.IAppRequestResult result)
		{
			if (!string.IsNullOrEmpty(result.Error) || Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("Open friends failed: " + result.Error);
				string title = Language.Get("INVITE_FRIENDS");
				string message = Language.Get("FACEBOOK_ERROR");
				string ok = Language.Get("OK");
				EtceteraAndroid.showAlert(title, message, ok);

				if (onInviteFailed != null)
				{
					onInviteFailed();
				}
			}
			else
			{
				Dictionary<string, object> dic = result.ResultDictionary as Dictionary<string, object>;
				if (dic == null || !dic.ContainsKey("to"))
				{
					if (onInviteFailed != null)
					{
						onInviteFailed();
					}
					return;
				}

				List<object> to = dic["to"] as List<object>;
				if (to == null)
				{
					if (onInviteFailed != null)
					{
						onInviteFailed();
					}
					return;
				}

				// Analytics records any recipient count, including counts below three that then
				// fail.
				SZ3Analytics.FacebookInviteFriendsEvent(to.Count, path);

				if (to.Count < 3)
				{
					if (onInviteFailed != null)
					{
						onInviteFailed();
					}
				}
				else
				{
					if (onInviteSuccess != null)
					{
						onInviteSuccess();
					}
				}
			}
		});
	}

	public static void SendLivesDialogue ()
	{
		if (!user.initialized)
		{
			return;
		}

		// The request type travels as its integer value in the data string. Gifts use
		// FRIEND_REQUEST and asks use LIFE_REQUEST, which RefreshRequests and OnAcceptRequest tell
		// apart.
		string data = ((int)SZ3RequestType.FRIEND_REQUEST).ToString();
		// Passing no recipient ids leaves the choice of friends to the dialog; SendLife and
		// SendLives pass the ids instead.
		GRFacebook.AppRequest(user.firstName + " gave you a life!", Facebook.Unity.OGActionType.SEND, lifeId, null, data, "Choose friends to send lives to!", OnSendLives);
	}

	public static void RequestLivesDialogue ()
	{
		if (!user.initialized)
		{
			return;
		}

		string data = ((int)SZ3RequestType.LIFE_REQUEST).ToString();
		GRFacebook.AppRequest(user.firstName + " needs a life!", Facebook.Unity.OGActionType.ASKFOR, lifeId, null, data, "Choose friends to get lives from!", OnRequestLives);
	}
	
	public static void SendLife (string userId)
	{
		if (!user.initialized)
		{
			return;
		}

		string data = ((int)SZ3RequestType.FRIEND_REQUEST).ToString();
		GRFacebook.AppRequest(user.firstName + " gave you a life!", Facebook.Unity.OGActionType.SEND, lifeId, new string[]{userId}, data, "Here's a life!", OnSendLives);
	}

	public static void RequestLife (string userId)
	{
		if (!user.initialized)
		{
			return;
		}

		string data = ((int)SZ3RequestType.LIFE_REQUEST).ToString();
		GRFacebook.AppRequest(user.firstName + " needs a life!", Facebook.Unity.OGActionType.ASKFOR, lifeId, new string[]{userId}, data, "I need a life!", OnRequestLives);
	}

	public static void SendLives (List<SZ3FacebookUser> users)
	{
		if (!user.initialized)
		{
			return;
		}

		string data = ((int)SZ3RequestType.FRIEND_REQUEST).ToString();

		string[] toIds = new string[users.Count];
		for (int i = 0; i < toIds.Length; i++)
		{
			toIds[i] = users[i].id;
		}
		GRFacebook.AppRequest(user.firstName + " gave you a life!", Facebook.Unity.OGActionType.SEND, lifeId, toIds, data, "Here's a life!", OnSendLives);
	}

	public static void RequestLives (List<SZ3FacebookUser> users)
	{
		if (!user.initialized)
		{
			return;
		}

		string data = ((int)SZ3RequestType.LIFE_REQUEST).ToString();

		string[] toIds = new string[users.Count];
		for (int i = 0; i < toIds.Length; i++)
		{
			toIds[i] = users[i].id;
		}
		GRFacebook.AppRequest(user.firstName + " needs a life!", Facebook.Unity.OGActionType.ASKFOR, lifeId, toIds, data, "I need a life!", OnRequestLives);
	}

	public static void CheckEnterFromRequest ()
	{
		if (!GRFacebook.loggedIn)
		{
			return;
		}
	}
	
	/// <summary>
	/// Accepting is a DELETE of the request on the server; the reward, the reply and the local
	/// removal happen in OnAcceptRequest once it answers.
	/// </summary>
	public static void AcceptRequest (SZ3FacebookRequest request)
	{
		Debug.Log("Accepting request: " + request.id);
		GRFacebook.API(request.id, Facebook.Unity.HttpMethod.DELETE, delegate(Facebook.Unity.IGraphResult result) {OnAcceptRequest(request, result);}, null);
	}

	public static void AcceptAllRequests ()
	{
		// Each request gets its own call, and the list shrinks only inside the callbacks.
		for (int i = 0; i < facebookRequests.Count; i++)
		{
			AcceptRequest(facebookRequests[i]);
		}
	}

	public static void DeleteRequest (SZ3FacebookRequest request)
	{
		Debug.Log("Deleting request: " + request.id);
		GRFacebook.API(request.id, Facebook.Unity.HttpMethod.DELETE, delegate(Facebook.Unity.IGraphResult result) {OnDeleteRequest(request, result);}, null);
	}

	public static void DeleteAllRequests ()
	{
		for (int i = 0; i < facebookRequests.Count; i++)
		{
			DeleteRequest(facebookRequests[i]);
		}
	}

	// =====================================================
	// Users
	// =====================================================

	public static void RefreshUser (SZ3FacebookUser refreshingUser)
	{
		// This call does not use _refreshing, so it can run alongside the other refreshes. Errors
		// and non-dictionary results leave the user unchanged.
		GRFacebook.API(refreshingUser.id + userFields, Facebook.Unity.HttpMethod.GET, delegate(Facebook.Unity.IGraphResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("Couldn't refresh user: " + result.Error);
				return;
			}

			Dictionary<string, object> data = result.ResultDictionary as Dictionary<string, object>;
			if (data == null)
			{
				return;
			}

			refreshingUser.Refresh(data);
		}, null);
	}

	public static SZ3FacebookUser FindUser (string id)
	{
		// Does a linear search by id and returns null when the id is absent; RefreshFriends uses
		// that null to choose between refreshing and adding.
		for (int i = 0; i < facebookFriends.Count; i++)
		{
			if (facebookFriends[i].id == id)
			{
				return facebookFriends[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Runs the same search over requests, letting RefreshRequests update a known request instead
	/// of adding it again.
	/// </summary>
	public static SZ3FacebookRequest FindRequest (string id)
	{
		for (int i = 0; i < facebookRequests.Count; i++)
		{
			if (facebookRequests[i].id == id)
			{
				return facebookRequests[i];
			}
		}
		return null;
	}

	// =====================================================
	// Callbacks
	// =====================================================

	protected static void OnInitialized ()
	{
	}

	protected static void OnLoggedIn ()
	{
		// A login not started through Login gets "Default" as its analytics source.
		if (string.IsNullOrEmpty(_loginSource))
		{
			_loginSource = "Default";
		}

		if (_friendRequestTimes.GetBool(requestedFriendsKey, false))
		{
			RefreshUserData();
		}
		else
		{
			GRFacebook.UpdatePermissions(new List<string>(){"user_friends"});
		}
	}

	/// <summary>
	/// The source is cleared so the next login is not reported under it.
	/// </summary>
	protected static void OnLoggedInFailed ()
	{
		_loginSource = null;
		string title = Language.Get("FACEBOOK_LOGIN");
		string message = Language.Get("FACEBOOK_ERROR");
		string ok = Language.Get("OK");
		EtceteraAndroid.showAlert(title, message, ok);
	}

	protected static void OnLoggedInCancelled ()
	{
		_loginSource = null;
	}

	protected static void OnLoggedOut ()
	{
		// The user object is kept and only the lists are emptied; all three events fire so
		// listeners can show the logged-out state.
		facebookFriends.Clear();
		facebookRequests.Clear();

		if (onUserRefreshed != null)
		{
			onUserRefreshed();
		}
		if (onFriendsRefreshed != null)
		{
			onFriendsRefreshed();
		}
		if (onRequestsRefreshed != null)
		{
			onRequestsRefreshed();
		}
	}

	protected static void OnRefreshUserData (Facebook.Unity.IResult result)
	{
		// The flag is cleared before any early return, so an error still lets the next refresh
		// start.
		_refreshing = false;
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Couldn't retrieve user data: " + result.Error);
			return;
		}

		Dictionary<string, object> data = result.ResultDictionary as Dictionary<string, object>;
		if (data == null)
		{
			return;
		}

		// The user refresh and its event come before friends and requests, so onUserRefreshed
		// listeners still see the old friend and request lists.
		user.Refresh(data);

		if (data.ContainsKey("gender"))
		{
			SZ3Analytics.SetGender(data["gender"] as string);
		}


		if (onUserRefreshed != null)
		{
			onUserRefreshed();
		}

		object friendsData;
		if (data.TryGetValue("friends", out friendsData))
		{
			RefreshFriends(friendsData as Dictionary<string, object>);
		}
		else
		{
			Debug.Log("No friends data in query!");
			// A missing section still goes through RefreshFriends or RefreshRequests so their
			// events fire.
			RefreshFriends(null);
		}

		object requestsData;
		if (data.TryGetValue("apprequests", out requestsData))
		{
			RefreshRequests(requestsData as Dictionary<string, object>);
		}
		else
		{
			Debug.Log("No requests data in query!");
			RefreshRequests(null);
		}

		SZ3Analytics.FacebookLoginEvent(_loginSource, facebookFriends.Count);
		_loginSource = null;
	}

	protected static void OnRefreshUserFriends (Facebook.Unity.IResult result)
	{
		_refreshing = false;
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Couldn't refresh user friends: " + result.Error);
			return;
		}

		Dictionary<string, object> data = result.ResultDictionary as Dictionary<string, object>;
		if (data == null)
		{
			return;
		}

		object friendsData;
		// Unlike OnRefreshUserData, a missing section here fires no event.
		if (data.TryGetValue("friends", out friendsData))
		{
			RefreshFriends(friendsData as Dictionary<string, object>);
		}
	}

	protected static void OnRefreshUserRequests (Facebook.Unity.IResult result)
	{
		_refreshing = false;
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Couldn't refresh user requests: " + result.Error);
			return;
		}

		Dictionary<string, object> data = result.ResultDictionary as Dictionary<string, object>;
		if (data == null)
		{
			return;
		}

		object requestsData;
		if (data.TryGetValue("apprequests", out requestsData))
		{
			RefreshRequests(requestsData as Dictionary<string, object>);
		}
	}

	protected static void RefreshFriends (Dictionary<string, object> friendsData)
	{
		// Every exit, including null or missing data, raises onFriendsRefreshed.
		if (friendsData == null)
		{
			Debug.Log("Friends data is null!" + System.Environment.NewLine + friendsData);
			if (onFriendsRefreshed != null)
			{
				onFriendsRefreshed();
			}
			return;
		}


		object dataHolder;
		if (!friendsData.TryGetValue("data", out dataHolder))
		{
			Debug.Log("No data parameter in friends!");
			if (onFriendsRefreshed != null)
			{
				onFriendsRefreshed();
			}
			return;
		}

		// The "data" value must be a list of dictionaries.
		List<object> dataArray = dataHolder as List<object>;

		if (dataArray.Count == 0)
		{
			Debug.Log("Friends count is zero!");
		}

		// Friends are merged by id: known ones are refreshed and new ones appended. Friends absent
		// from the answer stay in the list until logout clears it.
		for (int i = 0; i < dataArray.Count; i++)
		{
			Dictionary<string, object> friendDic = dataArray[i] as Dictionary<string, object>;

			if (!friendDic.TryGetValue("id", out dataHolder))
			{
				continue;
			}

			SZ3FacebookUser friend = FindUser(dataHolder as string);
			if (friend != null)
			{
				friend.Refresh(friendDic);
			}
			else
			{
				facebookFriends.Add(new SZ3FacebookUser(friendDic));
			}
		}

		if (onFriendsRefreshed != null)
		{
			onFriendsRefreshed();
		}
	}

	/// <summary>
	/// Keeps at most one gift and one life request per sender in facebookRequests and deletes the
	/// rest on the server. New gifts are also refused while that sender's cooldown runs, and new
	/// requests of any other type are always deleted.
	/// </summary>
	protected static void RefreshRequests (Dictionary<string, object> requestsData)
	{
		if (requestsData == null)
		{
			Debug.Log("Requests data is null");
			if (onRequestsRefreshed != null)
			{
				onRequestsRefreshed();
			}
			return;
		}

		object dataHolder;
		if (!requestsData.TryGetValue("data", out dataHolder))
		{
			Debug.Log("No data parameter in requests!" + System.Environment.NewLine + requestsData);
			if (onRequestsRefreshed != null)
			{
				onRequestsRefreshed();
			}
			return;
		}

		List<object> dataArray = dataHolder as List<object>;

		if (dataArray.Count == 0)
		{
			Debug.Log("Requests count is zero!");
		}

		HashSet<string> friendsWithRequest = new HashSet<string>();
		HashSet<string> friendsWithLifeRequest = new HashSet<string>();

		// The first pass removes duplicates from the list already held. i advances only when
		// nothing was removed, so RemoveAt does not skip the next entry; with two held gifts from
		// one sender, the first is kept and the second deleted.
		for (int i = 0; i < facebookRequests.Count;)
		{
			if (facebookRequests[i].requestType == SZ3RequestType.FRIEND_REQUEST)
			{
				if (friendsWithRequest.Contains(facebookRequests[i].senderId))
				{
					GRFacebook.API(facebookRequests[i].id, Facebook.Unity.HttpMethod.DELETE, null, null);
					facebookRequests.RemoveAt(i);
					continue;
				}
				else
				{
					friendsWithRequest.Add(facebookRequests[i].senderId);
				}
			}
			else if (facebookRequests[i].requestType == SZ3RequestType.LIFE_REQUEST)
			{
				if (friendsWithLifeRequest.Contains(facebookRequests[i].senderId))
				{
					GRFacebook.API(facebookRequests[i].id, Facebook.Unity.HttpMethod.DELETE, null, null);
					facebookRequests.RemoveAt(i);
					continue;
				}
				else
				{
					friendsWithLifeRequest.Add(facebookRequests[i].senderId);
				}
			}

			i++;
		}

		// The second pass merges the answer: known ids are refreshed as they are, and unknown ones
		// are checked against the sets filled above.
		for (int i = 0; i < dataArray.Count; i++)
		{
			Dictionary<string, object> requestDic = dataArray[i] as Dictionary<string, object>;

			if (!requestDic.TryGetValue("id", out dataHolder))
			{
				continue;
			}

			SZ3FacebookRequest request = FindRequest(dataHolder as string);
			if (request != null)
			{
				request.Refresh(requestDic);
			}
			else
			{
				request = new SZ3FacebookRequest(requestDic);
				// It starts true, so a new request whose type is neither gift nor life request is
				// deleted.
				bool remove = true;

				if (request.requestType == SZ3RequestType.FRIEND_REQUEST)
				{
					// A stored time in the future blocks the gift; unknown senders read
					// DateTime.MinValue, which never blocks. Accepting a gift at hour 0 stores
					// hour 24, so a new gift from that sender at hour 8 is deleted and one at hour
					// 25 is kept.
					remove = friendsWithRequest.Contains(request.senderId) || System.DateTime.UtcNow < _friendRequestTimes.GetDateTime(request.senderId, System.DateTime.MinValue);
					if (!remove)
					{
						friendsWithRequest.Add(request.senderId);
					}
				}

				if (request.requestType == SZ3RequestType.LIFE_REQUEST)
				{
					remove = friendsWithLifeRequest.Contains(request.senderId);
					if (!remove)
					{
						friendsWithLifeRequest.Add(request.senderId);
					}
				}

				if (remove)
				{
					// The delete has no callback; the request is simply never added locally.
					GRFacebook.API(request.id, Facebook.Unity.HttpMethod.DELETE, null, null);
				}
				else
				{
					facebookRequests.Add(request);
				}
			}
		}

		if (onRequestsRefreshed != null)
		{
			onRequestsRefreshed();
		}
	}

	protected static void OnSendLives (Facebook.Unity.IResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			string title = Language.Get("SEND_LIVES");
			string message = Language.Get("FACEBOOK_ERROR");
			string ok = Language.Get("OK");
			EtceteraAndroid.showAlert(title, message, ok);
		}
	}

	protected static void OnRequestLives (Facebook.Unity.IResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Couldn't request lives: " + result.Error);
			string title = Language.Get("REQUEST_TITLE");
			string message = Language.Get("FACEBOOK_ERROR");
			string ok = Language.Get("OK");
			EtceteraAndroid.showAlert(title, message, ok);
			return;
		}

		// Successful asks are logged with the current energy value.
		SZ3Analytics.FacebookRequestLivesEvent(_TEMP_Progress.energy.energy);
	}

	protected static void OnGetDeepLink (Facebook.Unity.IResult result)
	{
		Debug.Log("Got Deep Link: Error: " + result.Error + "Text: " + result.RawResult);
	}

	protected static void OnAcceptRequest (SZ3FacebookRequest request, Facebook.Unity.IResult result)
	{
		// An error containing "403" is treated like success, and the request is still processed
		// and removed.
		if (!string.IsNullOrEmpty(result.Error) && !result.Error.Contains("403"))
		{
			Debug.Log("Accept request failed: " + result.Error);
			string title = Language.Get("ACCEPT_MESSAGE");
			string message = Language.Get("FACEBOOK_ERROR");
			string ok = Language.Get("OK");
			EtceteraAndroid.showAlert(title, message, ok);
			return;
		}

		// Only a gift grants energy and starts that sender's one-day cooldown, stored as UTC now
		// plus one day.
		if (request.requestType == SZ3RequestType.FRIEND_REQUEST)
		{
			_TEMP_Progress.energy.Give();
			_friendRequestTimes.SetDateTime(request.senderId, System.DateTime.UtcNow.AddDays(1.0));
		}

		// Both request types are answered with a life sent back to the sender.
		SendLife(request.senderId);

		// Reuses the delete handler with the same result to drop the request from the local list.
		OnDeleteRequest(request, result);
	}

	protected static void OnDeleteRequest (SZ3FacebookRequest request, Facebook.Unity.IResult result)
	{
		if (!string.IsNullOrEmpty(result.Error) && !result.Error.Contains("403"))
		{
			Debug.Log("Delete request failed: " + result.Error);
			string title = Language.Get("DELETE_MESSAGE");
			string message = Language.Get("FACEBOOK_ERROR");
			string ok = Language.Get("OK");
			EtceteraAndroid.showAlert(title, message, ok);
			return;
		}

		// Removal is by id, not by reference; a request no longer in the list ends here without an
		// event.
		int index = -1;
		for (int i = 0; i < facebookRequests.Count; i++)
		{
			if (facebookRequests[i].id == request.id)
			{
				index = i;
				break;
			}
		}

		if (index == -1)
		{
			return;
		}

		facebookRequests.RemoveAt(index);

		if (onRequestsRefreshed != null)
		{
			onRequestsRefreshed();
		}
	}

	/// <summary>
	/// Runs after the permissions update. It stores the flag so the next OnLoggedIn refreshes data
	/// instead of asking again, then reruns OnLoggedIn.
	/// </summary>
	protected static void OnRequestPermissions ()
	{
		_friendRequestTimes.SetBool(requestedFriendsKey, true);
		_friendRequestTimes.Save();
		OnLoggedIn();
	}
}
