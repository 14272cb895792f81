/*
 * Lists friends with at least one star, sorted by stars descending, and rebuilds the list from
 * SZ3Friends whenever friends refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStarsList : UIList<SZ3UserInfo>
{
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
		// Refresh can be called before Start creates the list; it does nothing then.
		if(_friends == null) return;
		_friends.Clear();

		for(int i = 0; i < SZ3Friends.friends.Count; i++)
		{
			if(SZ3Friends.friends[i].stars <= 0) continue;

			_friends.Add(SZ3Friends.friends[i]);
		}

		_friends.Sort(CompareUsers);

		base.Refresh();
	}

	protected int CompareUsers(SZ3UserInfo user0, SZ3UserInfo user1)
	{
		// Descending stars; ties return 0.
		if(user0 == null || user1 == null) return 0;
		else return user1.stars.CompareTo(user0.stars);
	}
}
