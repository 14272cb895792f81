/*
 * Creates the Cognito credentials and opens the progress dataset when Initialize runs, hands the
 * credentials to SZ3Dynamo, and waits for the Facebook login. On each login it first asks for the
 * identity id, then syncs the local progress with the dataset; if the id request throws an
 * IOException, it raises onRefreshCredsFailed instead.
 */
using System;
using System.IO;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;
using UnityEngine;

/// <summary>
/// Cognito identity for the cloud services. After a Facebook login the progress syncs with the
/// cloud dataset, and the score records load.
/// </summary>
public static class GRCognito
{
	public const string identityPoolId = "YOUR_IDENTITY_POOL_ID";
	public const string progressDatasetName = "progress";

	public static event Action onRefreshCredsFailed;

	public static CognitoAWSCredentials credentials { get; private set; }

	public static bool available
	{
		// False until Initialize has run.
		get { return credentials != null; }
	}

	private static Dataset _progressDataset;

	public static void Initialize()
	{
		credentials = new CognitoAWSCredentials(identityPoolId, RegionEndpoint.USEast1);
		_progressDataset = new CognitoSyncManager(credentials, RegionEndpoint.USEast1).OpenOrCreateDataset(progressDatasetName);

		SZ3Dynamo.Initialize(credentials);
		GRFacebook.onLoggedIn += OnLoggedIn;
	}

	private static void OnLoggedIn()
	{
		try
		{
			credentials.GetIdentityId();
		}
		catch (IOException e)
		{
			Debug.Log("Couldn't refresh credentials: " + e.Message);
			// The event is raised only when it has listeners, and progress is not synced on this
			// login.
			if (onRefreshCredsFailed != null)
			{
				onRefreshCredsFailed();
			}
			return;
		}

		_TEMP_Progress.progress.Synchronize(_progressDataset);
	}
}
