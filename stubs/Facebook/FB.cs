// Stand-in for the Facebook SDK for Unity (Facebook.Unity): init, login, logout, Graph API and app
// requests, answered from a small graph kept in the JSON file that the environment variable
// FACEBOOK_GRAPH names: {"me": {user}, "friends": [{user}...], "apprequests": [{request}...]}.
// Users have "id", "first_name", "last_name", "gender", "picture"; requests have "id",
// "from" {"id", "name"}, "message", "data". The file is read at login and then kept in memory
// (FB.Init starts over); with no file, login fails with an error. GET answers the asked top-level
// fields of "/me" or of a user id; DELETE removes an app request; AppRequest records what was sent
// (FB.sentRequests) and answers with its recipients (with none given, every friend). Every callback
// comes on a later frame. It does not talk to any server, show dialogs or ever report a cancel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, DELETE }

	public enum OGActionType { SEND, ASKFOR }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface ILoginResult : IResult { }

	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public delegate void InitDelegate();

	class Result : IGraphResult, IAppRequestResult, ILoginResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string RawResult { get { return ResultDictionary == null ? null : JsonSerializer.Serialize(ResultDictionary); } }
		public bool Cancelled { get { return false; } }
	}

	public static class FB
	{
		static Dictionary<string, object> _graph;
		static int _requestCount;
		static bool _initialized;
		static string _userId;

		public static bool IsLoggedIn { get { return _userId != null; } }

		/// <summary>Requests sent with AppRequest, oldest first (the stand-in's record, for tests).</summary>
		public static List<Dictionary<string, object>> sentRequests { get; private set; }

		public static void Init(InitDelegate onInitComplete)
		{
			_graph = null;
			sentRequests = new List<Dictionary<string, object>>();
			_userId = null;
			Frames.Later(() => { _initialized = true; if (onInitComplete != null) onInitComplete(); });
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Result r = new Result();
			string path = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH");
			if (!_initialized)
				r.Error = "FB.Init has not been called";
			else if (string.IsNullOrEmpty(path) || !File.Exists(path))
				r.Error = "Login failed: no graph file";
			else
			{
				if (_graph == null)
					_graph = (Dictionary<string, object>)PlainJson.Parse(File.ReadAllText(path));
				_userId = (string)Me()["id"];
				r.ResultDictionary = new Dictionary<string, object> { { "user_id", _userId }, { "access_token", "token-" + _userId } };
			}
			Answer(callback, r);
		}

		public static void LogOut()
		{
			_userId = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
		{
			Result r = new Result();
			if (!IsLoggedIn)
				r.Error = "(#102) An active access token must be used";
			else if (method == HttpMethod.DELETE)
			{
				List<object> requests = List("apprequests");
				int i = requests.FindIndex(o => (string)((Dictionary<string, object>)o)["id"] == query.Trim('/'));
				if (i < 0)
					r.Error = "(#100) Object " + query + " does not exist";
				else
				{
					requests.RemoveAt(i);
					r.ResultDictionary = new Dictionary<string, object> { { "success", true } };
				}
			}
			else
			{
				int q = query.IndexOf('?');
				string node = (q < 0 ? query : query.Substring(0, q)).Trim('/');
				Dictionary<string, object> user = node == "me" ? Me() : (Dictionary<string, object>)List("friends").Find(o => (string)((Dictionary<string, object>)o)["id"] == node);
				if (user == null)
					r.Error = "(#803) Some of the aliases you requested do not exist: " + node;
				else
					r.ResultDictionary = Fields(user, node == "me", q < 0 ? "id" : query.Substring(q + 1).Replace("fields=", ""));
			}
			Answer(callback, r);
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			SendRequest(message, actionType.ToString(), to, data, callback);
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			SendRequest(message, null, to, data, callback);
		}

		static void SendRequest(string message, string actionType, IEnumerable<string> to, string data, FacebookDelegate<IAppRequestResult> callback)
		{
			Result r = new Result();
			if (!IsLoggedIn)
			{
				r.Error = "(#102) An active access token must be used";
			}
			else
			{
				List<object> recipients = new List<object>();
				if (to != null)
					recipients.AddRange(to);
				else
					List("friends").ForEach(f => recipients.Add(((Dictionary<string, object>)f)["id"]));
				string id = "request" + (++_requestCount);
				sentRequests.Add(new Dictionary<string, object> { { "id", id }, { "message", message }, { "action_type", actionType }, { "data", data }, { "to", recipients } });
				r.ResultDictionary = new Dictionary<string, object> { { "request", id }, { "to", recipients } };
			}
			Answer(callback, r);
		}

		static Dictionary<string, object> Me()
		{
			return (Dictionary<string, object>)_graph["me"];
		}

		static List<object> List(string name)
		{
			object list;
			if (!_graph.TryGetValue(name, out list))
				_graph[name] = list = new List<object>();
			return (List<object>)list;
		}

		// Top-level names of "a,b,friends.limit(100).fields(c,d)"; the edges are answered for "/me" only.
		static Dictionary<string, object> Fields(Dictionary<string, object> user, bool me, string fields)
		{
			Dictionary<string, object> result = new Dictionary<string, object> { { "id", user["id"] } };
			int depth = 0, start = 0;
			for (int i = 0; i <= fields.Length; i++)
			{
				if (i < fields.Length && fields[i] != ',' || depth > 0)
				{
					depth += i < fields.Length && fields[i] == '(' ? 1 : i < fields.Length && fields[i] == ')' ? -1 : 0;
					continue;
				}
				string name = fields.Substring(start, i - start).Split('.', '(')[0];
				start = i + 1;
				if (me && (name == "friends" || name == "apprequests"))
					result[name] = new Dictionary<string, object> { { "data", new List<object>(List(name)) } };
				else if (user.ContainsKey(name))
					result[name] = user[name];
			}
			return result;
		}

		static void Answer<T>(FacebookDelegate<T> callback, Result r) where T : IResult
		{
			if (callback != null)
				Frames.Later(() => callback((T)(IResult)r));
		}
	}
}
