using System.Collections.Generic;

/// <summary>
/// A player's best score per level, keyed by levelId in the old scheme, or by campaign index
/// (singleLevelPrefix + levelId for single levels) once the useLevelIndexKey marker is present.
/// </summary>
public class SZ3PlayerScores {
  public const int useLevelIndexKey = -1;
  public const int singleLevelPrefix = 100000;

  public string id { get; set; }
  public float version { get; set; }
  public Dictionary<int, float> levelScores { get; set; }

  public bool usesLevelIndices {
    get { return levelScores != null && levelScores.ContainsKey(useLevelIndexKey); }
  }

  public float this[LevelInfo l] {
    get {
      if (levelScores == null) {
        return 0f;
      }

      int useId = l.levelId;
      if (usesLevelIndices) {
        useId = (l.index >= 0 ? l.index : singleLevelPrefix + l.levelId);
      }

      float score;
      return levelScores.TryGetValue(useId, out score) ? score : 0f;
    }
  }

  public virtual void Convert(LevelInfo[] levels, LevelInfo[] singleLevels) {
    Dictionary<int, float> converted = new Dictionary<int, float>(levelScores.Count + 1);
    converted.Add(useLevelIndexKey, 0f);

    float score;
    for (int i = 0; i < levels.Length; i++) {
      if (levels[i].levelId >= 0 && levelScores.TryGetValue(levels[i].levelId, out score)) {
        converted[i] = score;
      }
    }

    for (int i = 0; i < singleLevels.Length; i++) {
      if (singleLevels[i].levelId >= 0 && levelScores.TryGetValue(singleLevels[i].levelId, out score)) {
        converted[singleLevelPrefix + singleLevels[i].levelId] = score;
      }
    }

    levelScores = converted;
  }
}
