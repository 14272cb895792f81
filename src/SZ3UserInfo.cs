using UnityEngine;

/// <summary>
/// A friend on the friend leaderboards: name and picture from Facebook, scores and stars from the
/// friend's cloud record.
/// </summary>
public class SZ3UserInfo : SZ3PlayerScores
{
	public SZ3FacebookUser user { get; protected set; }
	public int stars { get; protected set; }

	public string firstName
	{
		get { return user.firstName; }
	}

	public Sprite image
	{
		get { return user.image; }
	}

	public SZ3UserInfo(SZ3FacebookUser u, SZ3PlayerScores record, int s)
	{
		user = u;
		id = record.id;
		version = record.version;
		levelScores = record.levelScores;
		stars = s;
	}
}
