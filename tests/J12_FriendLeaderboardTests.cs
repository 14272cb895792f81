/*
 * Copies a score store file into dataPath for each test, then logs in through Social and reads the
 * friend boards that UIStarsList and UIScoreList build. List makes a row prefab by reflection,
 * giving each public Graphic field of the element its own child object, and sets it as the list's
 * elementPrefab. Rows reads each row's userName text plus one chosen field. The last test checks
 * that the player's record merges local and stored level scores and is written back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J12_FriendLeaderboardTests : SocialTest
{
	public J12_FriendLeaderboardTests()
	{
		// The score store holds records of Ann (the player), Bob and Cy; Di has none.
		File.Copy(Path.Combine(AppContext.BaseDirectory, "data/social/scores.json"), Path.Combine(dataPath, "dynamodb_SZ3PlayerScores.json"));
	}

	static L List<L, E>() where L : Component where E : Component
	{
		GameObject row = new GameObject("row");
		E element = row.AddComponent<E>();
		// Only fields whose type derives from Graphic get an object. Other fields of E stay unset.
		foreach (var f in typeof(E).GetFields().Where(f => typeof(Graphic).IsAssignableFrom(f.FieldType)))
		{
			Component c = new GameObject(f.Name).AddComponent(f.FieldType);
			c.transform.SetParent(row.transform);
			f.SetValue(element, c);
		}
		row.SetActive(false);
		L list = Social.Ui<L>("list");
		typeof(L).GetField("elementPrefab").SetValue(list, row);
		return list;
	}

	static string[] Rows<E>(Component list, Func<E, string> text) where E : Component
	{
		// GetComponentsInChildren skips inactive objects by default, so hidden rows are not read.
		return list.GetComponentsInChildren<E>().Select(e => ((Text)typeof(E).GetField("userName").GetValue(e)).text + " " + text(e)).ToArray();
	}

	[Fact]
	public void J12_FriendsWithScoresAreListedBestFirst()
	{
		Social.Start();
		UIStarsList stars = List<UIStarsList, UIStarListElement>();
		UIScoreList scores = List<UIScoreList, UIScoreListElement>();
		scores.noFriendsMessage = new GameObject("none");
		// The lists are stepped one frame before login. Their rows are then read right after
		// login, with no further frames.
		Frames(1);
		Social.Login();

		Assert.Equal(new[] { "1. Bob 4", "2. Cy 2" }, Rows<UIStarListElement>(stars, e => e.stars.text));
		// Two friends have scores on level 0, listed highest first. Level 2 has none, which leaves
		// no rows and shows noFriendsMessage.
		scores.SetLevel(_TEMP_Progress.levelsDirectory.levels[0]);
		Assert.Equal(new[] { "1. Cy 800", "2. Bob 500" }, Rows<UIScoreListElement>(scores, e => e.score.text));
		Assert.False(scores.noFriendsMessage.activeSelf);
		scores.SetLevel(_TEMP_Progress.levelsDirectory.levels[2]);
		Assert.Empty(Rows<UIScoreListElement>(scores, e => e.score.text));
		Assert.True(scores.noFriendsMessage.activeSelf);
	}

	[Fact]
	public void FriendsWithEqualStarsKeepTheirOrder()
	{
		Social.Start();
		UIStarsList stars = List<UIStarsList, UIStarListElement>();
		Frames(1);
		Social.Login();
		// The third friend is added with 4 stars, tying the first friend. The tie keeps insertion
		// order, so the new friend ranks second, ahead of the 2-star friend.
		SZ3Friends.friends.Add(new SZ3UserInfo(SZ3Facebook.facebookFriends[2], SZ3Friends.friends[0], 4));
		stars.Refresh();
		Assert.Equal(new[] { "1. Bob 4", "2. Di 4", "3. Cy 2" }, Rows<UIStarListElement>(stars, e => e.stars.text));
	}

	[Fact]
	public void OwnRecordTakesTheBestOfBothAndIsStoredBackAndLogoutEmptiesTheBoards()
	{
		LevelInfo[] levels = _TEMP_Progress.levelsDirectory.levels;
		// Local scores start at 0.4 and 0.5. After login, level 1 rises to the stored 0.9 while
		// level 0 keeps the local 0.4. Both best values are written to record "100" with 3 stars.
		levels[0].score = 0.4f;
		levels[1].score = 0.5f;
		int refreshed = 0;
		SZ3Dynamo.onUserRefreshed += () => refreshed++;
		Social.Start();
		Social.Login();

		// onUserRefreshed fires exactly once for this login.
		Assert.Equal(1, refreshed);
		Assert.Equal(0.9f, levels[1].score);
		Assert.Equal(0.4f, levels[0].score);
		JsonNode record = JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "dynamodb_SZ3PlayerScores.json")))["100"];
		Assert.Equal(0.4, (double)record["levelScores"]["0"], 5);
		Assert.Equal(0.9, (double)record["levelScores"]["1"], 5);
		Assert.Equal(3, (int)record["stars"]);

		// Logout empties the friends at once. Restart then shows the merged 0.9 was saved locally
		// as well.
		GRFacebook.Logout();
		Assert.Empty(SZ3Friends.friends);

		Restart();
		Assert.Equal(0.9f, _TEMP_Progress.levelsDirectory.levels[1].score);
	}
}
