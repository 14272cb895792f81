using UnityEngine;

/// <summary>
/// Flurry Android manager.  This controls flurry events and registration.
/// </summary>
public class GRFlurryAndroid : MonoBehaviour {

	/// <summary>
	/// Starts up the Flurry for Android Session.
	/// </summary>
	/// <param name="apiKey">Api key.</param>
	public static void OnStartSession(string apiKey)
	{
		// Starts the session and tags it with the device identifier as the user id.
		Prime31.FlurryAnalytics.startSession(apiKey, true);
		Prime31.FlurryAnalytics.setUserID( SystemInfo.deviceUniqueIdentifier );
	}
	
	/// <summary>
	/// Logs the event.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	/// <param name="isTimed">If set to <c>true</c> is timed.</param>
	public static void LogEvent( string eventName, bool isTimed )
	{
		Prime31.FlurryAnalytics.logEvent(eventName, isTimed);
	}
	
	/// <summary>
	/// Logs the event with parameters.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	/// <param name="parameters">Parameters.</param>
	/// <param name="isTimed">If set to <c>true</c> is timed.</param>
	public static void LogEventWithParameters( string eventName, System.Collections.Generic.Dictionary<string, string> parameters, bool isTimed )
	{
		Prime31.FlurryAnalytics.logEvent(eventName, parameters, isTimed);
	}
	
	/// <summary>
	/// Sets the gender.
	/// </summary>
	/// <param name="gender">Gender.</param>
	public static void SetGender( string gender )
	{
		// Any value other than "male" or "female" maps to Unknown.
		Prime31.FlurryGender flurryGender = Prime31.FlurryGender.Unknown;
		if( gender == "male" )
		{
			flurryGender = Prime31.FlurryGender.Male;
		} else if( gender == "female") {
			flurryGender = Prime31.FlurryGender.Female;
		}
		Prime31.FlurryAnalytics.setGender( flurryGender );
	}
}
