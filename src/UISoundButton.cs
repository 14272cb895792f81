/*
 * Toggles sound: the flag is stored in player prefs under "sound" (1 for on, 0 for off, on by
 * default), shown as localized text on the button and applied as the global listener volume.
 */
using UnityEngine.UI;

public class UISoundButton : UnityEngine.MonoBehaviour
{
	public const string soundKey = "sound";
	public Text buttonText;
	
	private void Start()
	{
		SetSound(UnityEngine.PlayerPrefs.GetInt(soundKey, 1) == 1);
	}
	
	public void Click()
	{
		var soundon = UnityEngine.PlayerPrefs.GetInt(soundKey, 1) == 1;
		soundon = !soundon;
		
		UnityEngine.PlayerPrefs.SetInt(soundKey, (soundon?1:0));
		SetSound(soundon);
	}
	
	protected void SetSound(bool soundOn)
	{
		buttonText.text = Language.Get("SOUND") + " : " +  (soundOn? Language.Get("ON"):Language.Get("OFF"));
		UnityEngine.AudioListener.volume = soundOn?1:0;
	}
}
