using UnityEngine;

/// <summary>
/// Flurry iOS manager.  This controls flurry events and registration.
/// </summary>
public class GRFlurryIOS : MonoBehaviour {

	/// <summary>
	/// Every method here returns without doing anything, so iOS builds log no events.
	/// </summary>
	public static void OnStartSession(string apiKey)
	{
	}

	public static void LogEvent( string eventName, bool isTimed )
	{
	}

	public static void LogEventWithParameters( string eventName, System.Collections.Generic.Dictionary<string, string> parameters, bool isTimed )
	{
	}

	public static void SetGender( string gender )
	{
	}
}
