using System.Collections.Generic;

/// <summary>
/// An app request sent to the player: a friend gave a life (FRIEND_REQUEST) or needs one
/// (LIFE_REQUEST).
/// </summary>
public class SZ3FacebookRequest
{
	public string id { get; protected set; }
	public SZ3RequestType requestType { get; protected set; }
	public string senderId { get; protected set; }
	public string message { get; protected set; }

	/// <summary>
	/// Looked up when read, so it follows friend refreshes; null for a sender who is not a friend.
	/// </summary>
	public SZ3FacebookUser sender
	{
		get { return SZ3Facebook.FindUser(senderId); }
	}

	public SZ3FacebookRequest(Dictionary<string, object> data)
	{
		senderId = "";
		Refresh(data);
	}

	public void Refresh(Dictionary<string, object> data)
	{
		object value;
		if (data.TryGetValue("id", out value))
		{
			id = value as string;
		}
		if (data.TryGetValue("message", out value))
		{
			message = value as string;
		}

		int type;
		if (data.TryGetValue("data", out value) && int.TryParse(value as string, out type))
		{
			requestType = (SZ3RequestType)type;
		}

		Dictionary<string, object> from = data.TryGetValue("from", out value) ? value as Dictionary<string, object> : null;
		if (from != null && from.TryGetValue("id", out value) && value is string)
		{
			senderId = (string)value;
		}
	}

	public void Accept()
	{
		SZ3Facebook.AcceptRequest(this);
	}

	public void Delete()
	{
		SZ3Facebook.DeleteRequest(this);
	}
}
