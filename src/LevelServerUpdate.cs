/*
 * Downloads the level data file at serverURL with Unity's WWW inside a coroutine. On success it
 * hands the raw bytes to the success callback; if the download reports an error, it logs a warning
 * and calls fail instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelServerUpdate
{
	public const string serverURL = "https://s3.amazonaws.com/sz3.studio.example/level_data.bytes";

	public static void LoadFile(Action<byte[]> success, Action fail)
	{
		CoroutineHelper.ExecuteCoroutine(DoLoadFile(success, fail));
	}

	protected static IEnumerator DoLoadFile(Action<byte[]> success, Action fail)
	{
		var download = new WWW(serverURL);

		// Yielding the WWW object suspends the coroutine until the request completes.
		yield return download;

		if(!String.IsNullOrEmpty(download.error))
		{
			Debug.LogWarning("Failed to download level file: " + download.error);
			if(fail != null)
				fail();
			yield break;
		}

		if(success != null)
			success(download.bytes);
	}
}
