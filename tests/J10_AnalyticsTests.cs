/*
 * Captures console output to check the Flurry lines that SZ3Analytics writes for session start,
 * login and gold spent. Also checks the receipt validation it runs through AmazonLambdaClient for
 * purchases. Log swaps Console.Out for a StringWriter around an action and returns everything
 * written.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Amazon.Lambda;
using Xunit;

public class J10_AnalyticsTests : SocialTest
{
	static string Log(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			run();
		}
		finally
		{
			// Restoring in finally means a failing run cannot leave later tests writing into this
			// buffer.
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void J10_EventsReachFlurryWithTheirParameters()
	{
		string log = Log(() =>
		{
			SZ3Analytics.StartSession();
			Social.Start();
			Social.Login("level_select");
			SZ3Analytics.GoldSpentEvent(20, 30, 2, 4, "continue");
		});
		Assert.Contains("Flurry startSession " + SZ3Analytics.apiKey, log);
		Assert.Contains("Flurry setGender Female", log);
		// friends=3 matches the three friends in the test graph that Social.Start loads.
		Assert.Contains("Flurry logEvent Facebook Login {source=level_select, friends=3}", log);
		Assert.Contains("Flurry logEvent Gold Spent {cost=20, balance=30, level=2, energy=4, source=continue}", log);
	}

	[Fact]
	public void PurchaseReceiptsAreCheckedAndFailUnlessTheServiceSaysSuccess()
	{
		GRCognito.Initialize();
		string log = Log(() =>
		{
			// A purchase without a receipt calls no validation, so three purchases make two Lambda
			// calls. t1 runs with no answer set and is logged FAILED. t2 gets the lowercase
			// "success" answer and is logged SUCCESS.
			SZ3Analytics.PurchaseEvent(100, "gold_0", 0.99m, "USD", null, null, null, "shop");
			SZ3Analytics.PurchaseEvent(100, "gold_0", 0.99m, "USD", "receipt", "sig", "t1", "shop");
			Frames(3);
			AmazonLambdaClient.SetTestAnswer("{\"status\": \"success\"}");
			SZ3Analytics.PurchaseEvent(100, "gold_0", 0.99m, "USD", "receipt", "sig", "t2", "shop");
			Frames(3);
		});
		// The Purchase event for t1 is logged even though its validation fails.
		Assert.Contains("Flurry logEvent Purchase {amount=100, product=gold_0, price=0.99, currency=USD, transaction=t1, path=shop}", log);
		Assert.Equal(2, Regex.Matches(log, "Lambda " + SZ3Analytics.receiptValidationFunction).Count);
		Assert.Contains("Purchase Validation {product=gold_0, transaction=t1, result=FAILED}", log);
		Assert.Contains("Purchase Validation {product=gold_0, transaction=t2, result=SUCCESS}", log);
	}
}
