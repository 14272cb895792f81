using UnityEngine;

/// <summary>
/// The player's choice of a notification when lives are full, kept in PlayerPrefs.
/// </summary>
public static class SZ3Notifications
{
	public const string sendLivesNotificationKey = "sendLivesNotification";

	public static bool sendLivesNotification
	{
		get { return PlayerPrefs.GetInt(sendLivesNotificationKey, 0) == 1; }
		set { PlayerPrefs.SetInt(sendLivesNotificationKey, value ? 1 : 0); }
	}
}
