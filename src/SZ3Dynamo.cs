using System;
using System.Collections.Generic;
using System.Globalization;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;
using UnityEngine;

/// <summary>
/// Score records in the cloud, one per Facebook user: the player's own is merged with the local
/// scores after login and stored back; the friends' feed the friend leaderboards.
/// </summary>
public static class SZ3Dynamo
{
	public const string tableName = "SZ3PlayerScores";
	public const string scoresFileName = "LevelScores";

	public const string idKey = "id";
	public const string versionKey = "version";
	public const string levelScoresKey = "levelScores";
	public const string starsKey = "stars";

	public static event Action onUserRefreshed;

	private static Table _table;
	private static LevelScores _scores;
	private static int _friendsRefresh;

	public static void Initialize(CognitoAWSCredentials credentials)
	{
		_table = Table.LoadTable(new AmazonDynamoDBClient(credentials, RegionEndpoint.USEast1), tableName);

		SZ3Facebook.onUserRefreshed += RefreshUser;
		SZ3Facebook.onFriendsRefreshed += RefreshFriends;
	}

	private static void RefreshUser()
	{
		// Logging out also refreshes the user; there is no record to load then.
		if (!GRFacebook.loggedIn)
		{
			return;
		}

		string userId = SZ3Facebook.user.id;
		_table.GetItemAsync(userId, delegate(AmazonDynamoDBResult<Document> result)
		{
			if (result.Exception != null)
			{
				Debug.Log("Couldn't load scores: " + result.Exception.Message);
				return;
			}

			LevelsDirectory directory = _TEMP_Progress.levelsDirectory;
			if (_scores == null)
			{
				_scores = new LevelScores(scoresFileName, directory.version, directory.levels, directory.singleLevels);
			}

			// Local bests and cloud bests meet in the record, then every level takes the best of both.
			foreach (LevelInfo l in directory.organizedLevels.Values)
			{
				if (l.score > 0f)
				{
					_scores[l] = l.score;
				}
			}
			if (result.Result != null)
			{
				_scores.Merge(ReadScores(result.Result));
			}
			_scores.SetId(userId);

			foreach (LevelInfo l in directory.organizedLevels.Values)
			{
				l.score = _scores[l];
			}
			_TEMP_Progress.progress.Save();

			Document record = new Document();
			record[idKey] = userId;
			record[versionKey] = (double)_scores.version;
			record[levelScoresKey] = WriteScores(_scores.levelScores);
			record[starsKey] = (double)directory.stars;
			_table.PutItemAsync(record, null);

			if (onUserRefreshed != null)
			{
				onUserRefreshed();
			}
			SZ3Friends.OnScoresRefreshed();
		});
	}

	/// <summary>
	/// Loads the record of every Facebook friend; friends without one are left out.
	/// </summary>
	private static void RefreshFriends()
	{
		int refresh = ++_friendsRefresh;
		List<SZ3FacebookUser> facebookFriends = new List<SZ3FacebookUser>(SZ3Facebook.facebookFriends);
		List<SZ3UserInfo> friends = new List<SZ3UserInfo>(facebookFriends.Count);
		int waiting = facebookFriends.Count;

		if (waiting == 0)
		{
			SZ3Friends.Refresh(friends);
			return;
		}

		foreach (SZ3FacebookUser friend in facebookFriends)
		{
			_table.GetItemAsync(friend.id, delegate(AmazonDynamoDBResult<Document> result)
			{
				// Answers of an older refresh are dropped.
				if (refresh != _friendsRefresh)
				{
					return;
				}

				if (result.Result != null)
				{
					friends.Add(new SZ3UserInfo(friend, ReadScores(result.Result), (int)(double)result.Result[starsKey]));
				}
				else if (result.Exception != null)
				{
					Debug.Log("Couldn't load friend scores: " + result.Exception.Message);
				}

				if (--waiting == 0)
				{
					SZ3Friends.Refresh(friends);
				}
			});
		}
	}

	private static SZ3PlayerScores ReadScores(Document record)
	{
		SZ3PlayerScores scores = new SZ3PlayerScores();
		scores.id = (string)record[idKey];
		scores.version = (float)(double)record[versionKey];
		scores.levelScores = new Dictionary<int, float>();
		foreach (KeyValuePair<string, object> s in (Dictionary<string, object>)record[levelScoresKey])
		{
			scores.levelScores[int.Parse(s.Key, CultureInfo.InvariantCulture)] = (float)(double)s.Value;
		}

		// Records made before the index keys are converted like the local scores.
		if (!scores.usesLevelIndices)
		{
			scores.Convert(_TEMP_Progress.levelsDirectory.levels, _TEMP_Progress.levelsDirectory.singleLevels);
		}
		return scores;
	}

	private static Dictionary<string, object> WriteScores(Dictionary<int, float> levelScores)
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		foreach (KeyValuePair<int, float> s in levelScores)
		{
			values[s.Key.ToString(CultureInfo.InvariantCulture)] = (double)s.Value;
		}
		return values;
	}
}
