/*
 * Checks the Resources-backed settings assets. They load by name, return the same instance on
 * repeat loads, give null for empty or unknown names, and keep a leading empty slot in the theme
 * and bonus lists. The test also covers the grid sizes derived from level settings.
 */
using UnityEngine;
using Xunit;

public class J36_SettingsAssetTests : GameTest
{
	[Fact]
	public void J36_SettingsLoadByNameWithListsAndDerivedSizes()
	{
		LevelItemSettings items = LevelItemSettings.settings;
		ThemeSettings theme = ThemeSettings.LoadSettings("Theme_Default");
		// Loading by name gives back the same instance the item settings hold.
		Assert.Same(theme, items.defaultThemeSettings);
		Assert.Same(BonusSettings.LoadSettings("Default"), items.defaultBonusSettings);
		Assert.NotNull(items.destructibleBlockPrefab);
		Assert.True(items.defaultStarSettings.starPoints0 < items.defaultStarSettings.starPoints1);

		// One slot per orientation name, each with a mesh but None's.
		Assert.Equal(System.Enum.GetNames(typeof(GridSpaceOrientation)).Length, theme.destructibleCollection.orientations.Length);
		Assert.NotNull(theme.destructibleCollection[GridSpaceOrientation.Bottom_Right_Angled_Horizontal].randomBlock);
		// The None orientation has a slot but no block mesh.
		Assert.Null(theme.destructibleCollection[GridSpaceOrientation.None].randomBlock);
		Assert.NotNull(theme.spawnMarker);

		// Theme and bonus lists keep slot 0 empty; the difficulty list does not.
		ThemeSettings[] themes = ThemeSettings.LoadSettingsList();
		Assert.Null(themes[0]);
		Assert.Contains(theme, themes);
		BonusSettings[] bonus = BonusSettings.LoadSettingsList();
		Assert.Null(bonus[0]);
		// The bonus list has one more entry than the bonus assets because of the empty slot 0.
		Assert.Equal(Resources.LoadAll<BonusSettings>("Bonus/").Length + 1, bonus.Length);
		LevelDifficultySettings[] difficulties = LevelDifficultySettings.LoadSettingsList();
		Assert.Equal(3, difficulties.Length);
		Assert.Equal("Easy", difficulties[0].displayName);

		// An empty or unknown name gives null rather than an error.
		Assert.Null(LevelDifficultySettings.LoadSettings(""));
		Assert.Null(ThemeSettings.LoadSettings("Missing"));
		Assert.Null(SpawnWeights.LoadWeights(""));

		// Three areas and two more segments fill the screen: 5 segments of 11 cells of 2 units.
		LevelBaseSettings level = LevelBaseSettings.LoadSettings("Default");
		Assert.Equal(5, level.segments);
		Assert.Equal(55, level.width);
		Assert.Equal(110, level.physicalWidth);
		// 5 segments of 11 cells give 55 cells, and at 2 units each 110 units. The play area is 3
		// segments, 33 cells, and the height of 20 cells is 40 units.
		Assert.Equal(33, level.playAreaWidth);
		Assert.Equal(22, level.moveDistance);
		Assert.Equal(40, level.physicalHeight);
		// A longer level differs only in its segment count, here 8.
		Assert.Equal(8, LevelBaseSettings.LoadSettings("Long").segments);
	}
}
