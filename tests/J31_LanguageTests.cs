/*
 * Checks that the saved language is restored at startup and that choosing another switches strings
 * at once and persists across a restart. Language.Get falls back to the key itself.
 */
using UnityEngine;
using Xunit;

public class J31_LanguageTests : GameTest
{
	[Fact]
	public void J31_SavedLanguageRestoredAndSwitchingChangesStrings()
	{
		// The selector lives on an object kept across scene loads, so its Awake runs once a run.
		var selector = new GameObject("selector");
		Object.DontDestroyOnLoad(selector);
		selector.AddComponent<UILanguageSelector>();
		// The run starts with German saved, so the first selector restores DE.
		Assert.Equal(LanguageCode.DE, Language.CurrentLanguage());
		Assert.Equal("GRATIS", Language.Get("FREE"));

		var button = new GameObject("english").AddComponent<UILanguageButton>();
		button.languageCode = "EN";
		button.OnPointerClick(null);
		Assert.Equal("FREE", Language.Get("FREE"));
		// Choosing a language also loads the menu scene.
		Assert.Equal("menu", Application.loadedLevelName);
		EngineHost.Quit();

		Restart();
		new GameObject("selector").AddComponent<UILanguageSelector>();
		// After a quit and restart, a fresh selector restores the English chosen before.
		Assert.Equal(LanguageCode.EN, Language.CurrentLanguage());
		Assert.Equal("Time remaining", Language.Get("TIME_REMAINING"));
	}

	[Fact]
	public void MissingKeyShowsTheKey()
	{
		Assert.Equal("NO_SUCH_KEY", Language.Get("NO_SUCH_KEY"));
	}
}
