/*
 * Leaderboard for one level. Each refresh rebuilds a private list from SZ3Friends, keeping only
 * friends with a positive score on the current level, sorts it by score descending and shows the
 * no-friends message when it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScoreList : UIList<SZ3UserInfo>
{
	public LevelInfo level { get; protected set; }

	public GameObject noFriendsMessage;

	protected List<SZ3UserInfo> _friends;

	private void Start()
	{
		_friends = new List<SZ3UserInfo>(10);
		Initialize(_friends);
		SZ3Friends.onFriendsRefreshed += Refresh;
	}

	private void OnDestroy()
	{
		SZ3Friends.onFriendsRefreshed -= Refresh;
	}

	public override void Refresh()
	{
		// SetLevel can run before Start has created the list; the refresh then does nothing.
		if(_friends == null) return;
		_friends.Clear();

		if(level != null)
		{
			for(int i = 0; i < SZ3Friends.friends.Count; i++)
			{
				if(SZ3Friends.friends[i][level] <= 0f) continue;

				_friends.Add(SZ3Friends.friends[i]);
			}
		}

		_friends.Sort(CompareUsers);

		noFriendsMessage.SetActive(_friends.Count == 0);

		base.Refresh();
	}

	public void SetLevel(LevelInfo l)
	{
		level = l;
		Refresh();
	}

	public void ClearLevel()
	{
		// Clearing the level does not refresh; the next Refresh then builds an empty list.
		level = null;
	}

	/// <summary>
	/// Sorts by descending score for the current level; equal scores return 0.
	/// </summary>
	protected int CompareUsers(SZ3UserInfo user0, SZ3UserInfo user1)
	{
		if(user0 == null || user1 == null) return 0;
		else return user1[level].CompareTo(user0[level]);
	}
}
