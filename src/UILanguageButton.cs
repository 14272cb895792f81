/*
 * When clicked, switches to this button's language code and reloads the "menu" scene so the whole
 * menu picks up the new language.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UILanguageButton : MonoBehaviour, IPointerClickHandler
{
	public string languageCode;
	
	public void OnPointerClick(PointerEventData eventData)
	{
		Language.SwitchLanguage(languageCode);

		// reload main scene
		Application.LoadLevel("menu");
	}
}
