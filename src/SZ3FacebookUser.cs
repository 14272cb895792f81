using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Facebook user (the player or a friend) as read from Graph data, with the profile picture once
/// it has loaded.
/// </summary>
public class SZ3FacebookUser
{
	public event Action onRefresh;

	public bool initialized { get; protected set; }
	public string id { get; protected set; }
	public string firstName { get; protected set; }
	public Sprite image { get; protected set; }

	protected string _pictureUrl;

	public SZ3FacebookUser()
	{
	}

	public SZ3FacebookUser(Dictionary<string, object> data)
	{
		Refresh(data);
	}

	/// <summary>
	/// Takes the user fields it knows and ignores the rest; a new picture is loaded in the background.
	/// </summary>
	public void Refresh(Dictionary<string, object> data)
	{
		object value;
		if (data.TryGetValue("id", out value))
		{
			id = value as string;
		}
		if (data.TryGetValue("first_name", out value))
		{
			firstName = value as string;
		}
		initialized = true;

		// picture: {"data": {"url": ...}}
		Dictionary<string, object> picture = data.TryGetValue("picture", out value) ? value as Dictionary<string, object> : null;
		picture = picture != null && picture.TryGetValue("data", out value) ? value as Dictionary<string, object> : null;
		string url = picture != null && picture.TryGetValue("url", out value) ? value as string : null;
		if (!string.IsNullOrEmpty(url) && url != _pictureUrl)
		{
			_pictureUrl = url;
			SZ3Facebook.imageManager.Load(url, delegate(Sprite sprite)
			{
				// A picture that was replaced while loading is dropped.
				if (url != _pictureUrl)
				{
					return;
				}

				image = sprite;
				if (onRefresh != null)
				{
					onRefresh();
				}
			});
		}

		if (onRefresh != null)
		{
			onRefresh();
		}
	}
}
