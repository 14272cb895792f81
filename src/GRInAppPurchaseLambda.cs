/*
 * Checks a Google Play purchase by invoking an AWS Lambda function with a JSON payload of store,
 * receipt data, signature and transaction id. The reply is mapped to a GR_IAP_Validation value and
 * handed to the callback. The client is created on first use from GRCognito.credentials in
 * us-east-1.
 */
using UnityEngine;
using System.Collections.Generic;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Lambda;
using Amazon.Lambda.Model;
using Amazon.Runtime;
using MiniJSON;

public class GRInAppPurchaseLambda : MonoBehaviour {

	static IAmazonLambda _lambdaClient;

	static IAmazonLambda Client
	{
		get {
			if (_lambdaClient == null)
			{
				_lambdaClient = new AmazonLambdaClient(GRCognito.credentials, RegionEndpoint.USEast1);
			}
			return _lambdaClient;
		}
		
	}

	public static void Invoke(string functionName, string transactionID, string receipt, string signature, Validation_CallBack callback)
	{
		Dictionary<string, string> rec = new Dictionary<string, string> ();
		rec.Add ("store", "google");
		rec.Add ("data", receipt);
		rec.Add ("signature", signature);
		rec.Add ("transactionID", transactionID);
		
		Client.InvokeAsync(new InvokeRequest()
		                 {
						FunctionName = functionName,
						            Payload = Json.Serialize(rec)
						            }, (responseObject) =>
		                   {      
			if (responseObject.Exception == null)
			{
				// The payload is read as ASCII and matched without regard to case. "success" is
				// tested first, so a reply holding both words counts as SUCCESS, and a reply with
				// neither word or an exception gives UNKNOWN.
				string output = System.Text.Encoding.ASCII.GetString(responseObject.Response.Payload.ToArray());

				if(output.ToLower().Contains("success"))
				{
					callback(GR_IAP_Validation.SUCCESS);
				}
				else if(output.ToLower().Contains("failed"))
				{
					callback(GR_IAP_Validation.FAILED);
				}
				else
				{
					callback(GR_IAP_Validation.UNKNOWN);
				}
			}
			else
			{
				callback(GR_IAP_Validation.UNKNOWN);
			}
		}, null);
	}
	

}
