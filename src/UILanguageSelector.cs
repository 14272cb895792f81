/*
 * Restores the saved language on Awake, with DE as the default, and stores the current language
 * under the same PlayerPrefs key when the app pauses (not when it resumes) or quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILanguageSelector : MonoBehaviour
{
	protected void Awake()
	{
		var code = (LanguageCode)PlayerPrefs.GetInt("selectedLanguage", (int)LanguageCode.DE);
		Language.SwitchLanguage(code);
	}
	
	protected void OnApplicationPause(bool paused)
	{
		if (paused == false)
		{
			return;
		}
		PlayerPrefs.SetInt("selectedLanguage", (int)Language.CurrentLanguage());
	}
	
	protected void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("selectedLanguage", (int)Language.CurrentLanguage());
	}
}
