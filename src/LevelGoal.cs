using UnityEngine;

/// <summary>
/// A goal of items placed in the level, such as puppies; its count is the items still safe.
/// </summary>
public class LevelGoal : IGoal {
  public LevelGoalSettings settings;
  public int spawnCount;
  public LevelGoalItem[] items;

  public LevelGoal(LevelGoalSettings s, int count) {
    settings = s;
    spawnCount = count;
  }

  public int count {
    get {
      int c = 0;
      if (items == null) {
        return c;
      }

      // Entries are null when the level had fewer runs than items.
      for (int i = 0; i < items.Length; i++) {
        if (items[i] != null && !items[i].lost) {
          c++;
        }
      }
      return c;
    }
  }

  public Sprite largeSprite {
    get { return settings.largeSprite; }
  }

  public void SpawnItems(LevelManager m) {
    items = settings.SpawnItems(m, this);
  }
}
