// Stand-in for UnityEngine.Application: the data folder (env PERSISTENT_DATA_PATH, else a folder in the
// user's local data), LoadLevel (destroys every object not kept by DontDestroyOnLoad and records the
// scene name; building the new scene's objects is the host's), OpenURL (logged, nothing opens).
// internetReachability reports the local network: the stand-ins' services are all local.
// Does not: load scene files, quit, platform queries.
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string loadedLevelName { get; internal set; } = "";

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		public static void LoadLevel(string name)
		{
			foreach (GameObject go in EngineHost.gameObjects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
				{
					EngineHost.DestroyNow(go);
				}
			}
			loadedLevelName = name;
		}
	}
}
