using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

public class J03_CurrencyTests : GameTest
{
	[Fact]
	public void J03_SpendRefusesWhenShortAndCountsSurviveRestart()
	{
		Currency gold = _TEMP_Progress.progress.gold;
		Assert.Equal(50, gold.amount);
		// 51 is one more than the 50 gold a fresh file starts with, so Spend refuses and changes
		// nothing.
		Assert.False(gold.Spend(51));
		Assert.Equal(50, gold.amount);

		var nuke = new CollectablePowerup("Clears the board", new ObfuscatedFile("items"), "nuke", 1, 3, gold, 20, "Nuke");
		Assert.True(nuke.Purchase());
		Assert.True(nuke.Use());
		Assert.Equal(3, nuke.amount);

		// The continue price grows with each use: 10, 15, 20...
		var cont = new IncrementalCurrencyItem(gold, 10, 5, "Continue");
		Assert.Equal(20, cont.GetTotalRefillCost(2));
		Assert.True(cont.Purchase(2));
		// Worked: 50 less 20 for the nuke and 20 for two continues leaves 10, and one more
		// continue is refused.
		Assert.False(cont.Purchase(1));
		Assert.Equal(10, gold.amount);

		Restart();
		gold = _TEMP_Progress.progress.gold;
		Assert.Equal(10, gold.amount);
		nuke = new CollectablePowerup("Clears the board", new ObfuscatedFile("items"), "nuke", 1, 3, gold, 20, "Nuke");
		Assert.Equal(3, nuke.amount);
		// The nuke count of 3 came back from the file, and with 10 gold a purchase is refused.
		Assert.False(nuke.Purchase());
		Assert.Equal(3, nuke.amount);
	}

	[Fact]
	public void CollectableRefusesUseWhenEmpty()
	{
		var item = new CollectableCurrencyItem(new ObfuscatedFile("items"), "bomb", 1, 1, _TEMP_Progress.progress.gold, 5, "Bomb");
		Assert.True(item.Use());
		// One use takes the only item, so the second use is refused and the count stays 0.
		Assert.False(item.Use());
		Assert.Equal(0, item.amount);
	}

	[Fact]
	public void SaveFilesKeepInvariantStringsDefaultsAndScrambledData()
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		// German culture writes one and a half as 1,5; the asserts check that the stored text
		// stays 1.5.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			var data = new Dictionary<string, string>();
			var unsaved = new UnsavedFile(data);
			unsaved.SetFloat("f", 1.5f);
			unsaved.SetInt("i", -3);
			var when = new System.DateTime(2020, 5, 6, 7, 8, 9, 123, System.DateTimeKind.Utc);
			unsaved.SetDateTime("d", when);
			// UnsavedFile only fills the dictionary, so the file count must not change after Save.
			int files = Directory.GetFiles(dataPath).Length;
			unsaved.Save();
			Assert.Equal("1.5", data["f"]);
			Assert.Equal(-3, unsaved.GetInt("i"));
			Assert.Equal(when, unsaved.GetDateTime("d", System.DateTime.MinValue));
			Assert.Null(unsaved.GetString("missing"));
			Assert.Equal(0, unsaved.GetInt("missing"));
			Assert.Equal(7, unsaved.GetInt("missing", 7));
			Assert.False(unsaved.GetBool("missing"));
			Assert.Equal(-1f, unsaved.GetFloat("missing", -1f));
			Assert.Equal(files, Directory.GetFiles(dataPath).Length);

			var file = new ObfuscatedFile("secret");
			file.SetFloat("goldBars", 2.25f);
			string raw = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(dataPath, "secret")));
			Assert.DoesNotContain("goldBars", raw);
			Assert.Equal(2.25f, new ObfuscatedFile("secret").GetFloat("goldBars"));
			file.Clear();
			Assert.Equal(-1f, new ObfuscatedFile("secret").GetFloat("goldBars", -1f));
		}
		finally
		{
			// The thread's culture is put back so later tests run under their usual culture.
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}
