/*
 * Checks that the version button shows the levels version, and that ten taps with no long pause
 * open an email carrying the signed-in identity id.
 */
using UnityEngine.UI;
using Xunit;

public class J33_VersionButtonTests : GameTest
{
	[Fact]
	public void J33_ShowsVersionAndTenQuickTapsMailTheIdentity()
	{
		GRCognito.Initialize();
		UIVersionButton button = Ui.Make<UIVersionButton>();
		button.versionText = Ui.Make<Text>(button);
		Ui.Live(button);
		Ui.Step(1);
		// The text ends in a space and the version, after any label.
		Assert.EndsWith(" " + _TEMP_Progress.levelsDirectory.version, button.versionText.text);
		string id = GRCognito.credentials.GetIdentityId();

		// A pause of over a second starts the count again.
		string log = Ui.Log(() =>
		{
			for (int i = 0; i < 9; i++) { button.OnPointerClick(null); Ui.Step(5); }
			Ui.Step(31);
			// Two runs of nine taps, split by the 31 step pause, never reach ten in a row.
			for (int i = 0; i < 9; i++) { button.OnPointerClick(null); Ui.Step(5); }
		});
		Assert.DoesNotContain("showEmailComposer", log);
		log = Ui.Log(() => button.OnPointerClick(null));
		Assert.Contains("showEmailComposer", log);
		// The tenth quick tap opens the composer with the identity id.
		Assert.Contains(id, log);
	}
}
