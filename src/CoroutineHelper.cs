using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that has no scene object, on a hidden object kept across scene loads.
/// </summary>
public class CoroutineHelper : MonoBehaviour
{
	private static CoroutineHelper _instance;

	public static Coroutine ExecuteCoroutine(IEnumerator routine)
	{
		if (_instance == null)
		{
			GameObject host = new GameObject("CoroutineHelper");
			DontDestroyOnLoad(host);
			_instance = host.AddComponent<CoroutineHelper>();
		}

		return _instance.StartCoroutine(routine);
	}
}
