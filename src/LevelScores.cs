/*
 * Keeps the player's best score per level in a dictionary, loaded from a local save file and
 * written back to it. Keys are level indices, or a prefixed id for single levels. When the file's
 * flag shows keys are not yet indices, the constructor converts them and rewrites the file. The
 * indexer and Merge only raise scores, and indexer writes persist only after Save.
 * AlternateLevelGroup and AlternateLevel are plain serializable data.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AlternateLevelGroup {
  public string name;
  public AlternateLevel[] levels;
}

[System.Serializable]
public class AlternateLevel {
  public int replaceIndex;
  public LevelInfo level;
}

public class LevelScores : SZ3PlayerScores {
  public const string scoreKey = "score_";
  public const string useLevelIndexSaveKey = "useLevelIndex";

  protected ObfuscatedFile _saveFile;

  public LevelScores(string name, float v, LevelInfo[] levels, LevelInfo[] singleLevels) {
    this.version = v;
    this._saveFile = new ObfuscatedFile(name);

    this.levelScores = new Dictionary<int, float>(levels.Length);

    // AS A WORKAROUND: Adding "level 0" to the list of scores.
    if (this._saveFile.GetBool(useLevelIndexSaveKey, false)) {
      this.levelScores.Add(SZ3PlayerScores.useLevelIndexKey, 0f);
    }

    bool usesIndices = this.usesLevelIndices;
    for (int i = 0; i < levels.Length; i++) {
      if (levels[i].levelId < 0) {
        continue;
      }

      int useId = usesIndices ? i : levels[i].levelId;
      float score = this._saveFile.GetFloat(scoreKey + useId, -1f);
      // Missing entries default to -1 and are skipped, like zero scores.
      if (score <= 0f) {
        continue;
      }

      // Dictionary.Add throws on a repeated key, so the ids used must be distinct.
      this.levelScores.Add(useId, score);
    }

    for (int i = 0; i < singleLevels.Length; i++) {
      if (singleLevels[i].levelId < 0) {
        continue;
      }

      int useId = usesIndices ? SZ3PlayerScores.singleLevelPrefix + singleLevels[i].levelId : singleLevels[i].levelId;
      float score = this._saveFile.GetFloat(scoreKey + useId, -1f);
      if (score <= 0f) {
        continue;
      }

      this.levelScores.Add(useId, score);
    }

    if (!usesIndices) {
      this.Convert(levels, singleLevels);
    }
  }

  public float this[LevelInfo l] {
    get {
      return base[l];
    }
    set {
      if (l.levelId < 0) {
        return;
      }

      // Levels with an index use it; the rest use singleLevelPrefix plus levelId.
      int useId = (l.index >= 0 ? l.index : SZ3PlayerScores.singleLevelPrefix + l.levelId);
      if (!levelScores.ContainsKey(useId)) {
        this.levelScores.Add(useId, value);
        return;
      }

      // Only a higher score replaces the stored one: with 120 stored, setting 100 is ignored and
      // setting 150 replaces it. Nothing is saved here.
      if (value <= this.levelScores[useId]) {
        return;
      }

      this.levelScores[useId] = value;
    }
  }

  public override void Convert(LevelInfo[] levels, LevelInfo[] singleLevels) {
    if (this.usesLevelIndices) {
      return;
    }

    base.Convert(levels, singleLevels);
    Debug.Log("CONVERTING LOCAL FILE");
    // Clearing first drops entries under the old keys; once the flag is set, Save writes every
    // current score under its new key.
    this._saveFile.Clear();
    this._saveFile.SetBool(useLevelIndexSaveKey, true);
    this.Save();
  }

  public void Merge(SZ3PlayerScores scores) {
    // A null dictionary returns without saving.
    if (scores.levelScores == null) {
      return;
    }

    // For each key the higher score wins; the merged result is saved at once.
    foreach (KeyValuePair<int, float> sc in scores.levelScores) {
      if (!this.levelScores.ContainsKey(sc.Key)) {
        this.levelScores.Add(sc.Key, sc.Value);
      } else if (sc.Value > this.levelScores[sc.Key]) {
        this.levelScores[sc.Key] = sc.Value;
      }
    }

    this.Save();
  }

  public void Save() {
    foreach (KeyValuePair<int, float> sc in this.levelScores) {
      // Each score is stored under score_ followed by its key; the flag is not written here.
      this._saveFile.SetFloat(scoreKey + sc.Key, sc.Value);
    }

    this._saveFile.Save();
  }

  public void SetId(string i) {
    this.id = i;
  }
}
