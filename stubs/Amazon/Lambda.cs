// Stand-in for Amazon.Lambda: InvokeAsync answers on a later frame with the payload the function
// gives. Every function answers "failed" (the receipt check refuses) unless a test's own call to
// AmazonLambdaClient.SetTestAnswer set another payload for the current data folder. It runs no code
// and sends nothing; the request is only logged.
using System.IO;
using System.Text;
using Amazon.Lambda.Model;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon.Lambda
{
	public interface IAmazonLambda
	{
		void InvokeAsync(InvokeRequest request, AmazonServiceCallback<InvokeRequest, InvokeResponse> callback, AsyncOptions options = null);
	}

	public class AmazonLambdaClient : IAmazonLambda
	{
		static string _answer;
		static string _answerFolder;

		/// <summary>Test only: the payload every function answers while the data folder stays the current one.</summary>
		public static void SetTestAnswer(string payload)
		{
			_answer = payload;
			_answerFolder = Application.persistentDataPath;
		}

		public AmazonLambdaClient(AWSCredentials credentials, RegionEndpoint region) { }

		public void InvokeAsync(InvokeRequest request, AmazonServiceCallback<InvokeRequest, InvokeResponse> callback, AsyncOptions options = null)
		{
			Debug.Log("Lambda " + request.FunctionName + ": " + request.Payload);
			string answer = _answerFolder == Application.persistentDataPath ? _answer : "failed";
			AmazonServiceResult<InvokeRequest, InvokeResponse> result = new AmazonServiceResult<InvokeRequest, InvokeResponse>
			{
				Response = new InvokeResponse { Payload = new MemoryStream(Encoding.ASCII.GetBytes(answer)) }
			};
			Frames.Later(() => callback(result));
		}
	}
}

namespace Amazon.Lambda.Model
{
	public class InvokeRequest
	{
		public string FunctionName { get; set; }
		public string Payload { get; set; }
	}

	public class InvokeResponse
	{
		public MemoryStream Payload { get; set; }
	}
}
