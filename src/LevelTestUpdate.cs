/*
 * Stands in for the server download by loading a TextAsset from Resources. After a one-second wait
 * it passes the asset's bytes to success; the fail callback is never passed on or called.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelTestUpdate
{
	public const string testFilePath = "LevelTestUpdate/level_data";

	public static void LoadFile(Action<byte[]> success, Action fail)
	{
		CoroutineHelper.ExecuteCoroutine(DoLoadFile(success));
	}

	protected static IEnumerator DoLoadFile(Action<byte[]> callback)
	{
		TextAsset t = Resources.Load(testFilePath) as TextAsset;
		 
		yield return new WaitForSeconds(1f);

		if(callback != null)
			callback(t.bytes);
	}
}
