using System;
using System.Collections.Generic;

/// <summary>
/// The player's Facebook friends that have a cloud score record, for the friend leaderboards.
/// </summary>
public static class SZ3Friends
{
	/// <summary>
	/// Never null; empty until friends' records have loaded.
	/// </summary>
	public static List<SZ3UserInfo> friends = new List<SZ3UserInfo>(10);

	public static event Action onFriendsRefreshed;
	public static event Action onFriendsScoresRefreshed;

	public static void Refresh(List<SZ3UserInfo> users)
	{
		friends.Clear();
		friends.AddRange(users);

		if (onFriendsRefreshed != null)
		{
			onFriendsRefreshed();
		}
		OnScoresRefreshed();
	}

	/// <summary>
	/// Raised for the player's own scores too, since total stars show beside the friends'.
	/// </summary>
	public static void OnScoresRefreshed()
	{
		if (onFriendsScoresRefreshed != null)
		{
			onFriendsScoresRefreshed();
		}
	}
}
