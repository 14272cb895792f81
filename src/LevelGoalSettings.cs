/*
 * Abstract asset describing a level goal: its prefab and display data, how subclasses spawn its
 * items, and how a collected item is matched.
 */
using UnityEngine;

public abstract class LevelGoalSettings : ScriptableObject {
  public const string goalsDirectory = "Goals/";

  public LevelGoalItem item;

  public string displayName;
  public Material image;
  public Sprite sprite;
  public Sprite largeSprite;
  public Color color;

  protected LevelGoalSettings() {}

  public static LevelGoalSettings LoadSettings(string n) {
    return Resources.Load(goalsDirectory + n) as LevelGoalSettings;
  }

  public abstract LevelGoalItem[] SpawnItems(LevelManager m, LevelGoal g);

  public virtual bool CheckItem(LevelGoalItem l) {
    // Matches by object name, so spawned copies must carry the prefab's name, as the puppy goal's
    // SpawnItem sets.
    return item.name == l.name;
  }
}
