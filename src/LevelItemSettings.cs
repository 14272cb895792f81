/*
 * Single Resources asset holding default prefabs and settings objects, reached through a static
 * property.
 */
using UnityEngine;

public class LevelItemSettings : ScriptableObject {
  public const string itemSettingsPath = "LevelItemSettings/LevelItemSettings";

  public static LevelItemSettings settings {
    // Calls Resources.Load on every access; nothing is cached here.
    get { return Resources.Load(itemSettingsPath) as LevelItemSettings; }
  }

  public BonusBox bonusBox;
  public DestructibleBlock destructibleBlockPrefab;
  public Character defaultCharacter;
  public StarSettings defaultStarSettings;
  public ThemeSettings defaultThemeSettings;
  public BonusSettings defaultBonusSettings;
}
