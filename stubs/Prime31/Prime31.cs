// Stand-in for the Prime31 plug-ins: Flurry analytics (Prime31.FlurryAnalytics, FlurryGender) and EtceteraAndroid
// (native alert, store page, e-mail composer). Each call is only written to the log with its arguments: nothing is
// sent, and no dialog, store page or mail app opens.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum FlurryGender
	{
		Unknown,
		Male,
		Female
	}

	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool sendCrashReports)
		{
			Debug.Log("Flurry startSession " + apiKey + " " + sendCrashReports);
		}

		public static void setUserID(string userId)
		{
			Debug.Log("Flurry setUserID " + userId);
		}

		public static void setGender(FlurryGender gender)
		{
			Debug.Log("Flurry setGender " + gender);
		}

		public static void logEvent(string eventName, bool isTimed)
		{
			Debug.Log("Flurry logEvent " + eventName + " timed=" + isTimed);
		}

		public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> p in parameters)
			{
				pairs.Add(p.Key + "=" + p.Value);
			}
			Debug.Log("Flurry logEvent " + eventName + " {" + string.Join(", ", pairs) + "} timed=" + isTimed);
		}
	}
}

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("EtceteraAndroid showAlert \"" + title + "\" \"" + message + "\" [" + positiveButton + "]");
	}

	public static void openReviewPageInPlayStore(bool openInBrowser)
	{
		Debug.Log("EtceteraAndroid openReviewPageInPlayStore " + openInBrowser);
	}

	public static void showEmailComposer(string toAddress, string subject, string body, bool isHTML)
	{
		Debug.Log("EtceteraAndroid showEmailComposer to=" + toAddress + " subject=\"" + subject + "\" body=\"" + body + "\" html=" + isHTML);
	}
}
