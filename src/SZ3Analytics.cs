using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The game's analytics events, each sent to Flurry with its values as parameters; purchases with
/// a receipt also have the receipt checked.
/// </summary>
public static class SZ3Analytics
{
	public const string apiKey = "YOUR_FLURRY_API_KEY";
	public const string receiptValidationFunction = "ValidateReceipt";

	public static void StartSession()
	{
		GRFlurryAndroid.OnStartSession(apiKey);
	}

	public static void SetGender(string gender)
	{
		GRFlurryAndroid.SetGender(gender);
	}

	public static void FacebookLoginEvent(string source, int friendCount)
	{
		LogEvent("Facebook Login", "source", source, "friends", friendCount.ToString());
	}

	public static void FacebookInviteFriendsEvent(int invitedCount, string path)
	{
		LogEvent("Facebook Invite Friends", "invited", invitedCount.ToString(), "path", path);
	}

	public static void FacebookRequestLivesEvent(int energy)
	{
		LogEvent("Facebook Request Lives", "energy", energy.ToString());
	}

	public static void PurchaseEvent(int amount, string productIdentifier, decimal price, string currencyCode, string receipt, string signature, string transactionID, string path)
	{
		LogEvent("Purchase", "amount", amount.ToString(), "product", productIdentifier, "price", price.ToString(CultureInfo.InvariantCulture), "currency", currencyCode, "transaction", transactionID, "path", path);

		// The test store gives no receipt, so there is nothing to check.
		if (string.IsNullOrEmpty(receipt))
		{
			return;
		}

		GRInAppPurchaseLambda.Invoke(receiptValidationFunction, transactionID, receipt, signature, delegate(GR_IAP_Validation result)
		{
			LogEvent("Purchase Validation", "product", productIdentifier, "transaction", transactionID, "result", result.ToString());
		});
	}

	public static void GoldSpentEvent(int cost, int goldBalance, int currentLevel, int energy, string source)
	{
		LogEvent("Gold Spent", "cost", cost.ToString(), "balance", goldBalance.ToString(), "level", currentLevel.ToString(), "energy", energy.ToString(), "source", source);
	}

	/// <summary>
	/// Parameters are given as name, value, name, value...
	/// </summary>
	private static void LogEvent(string eventName, params string[] parameters)
	{
		Dictionary<string, string> values = new Dictionary<string, string>(parameters.Length / 2);
		for (int i = 0; i < parameters.Length; i += 2)
		{
			values[parameters[i]] = parameters[i + 1];
		}
		GRFlurryAndroid.LogEventWithParameters(eventName, values, false);
	}
}
