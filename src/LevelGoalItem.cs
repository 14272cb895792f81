using UnityEngine;

/// <summary>
/// An item of a level goal, placed on the character's path; lost once something has hurt it.
/// </summary>
public class LevelGoalItem : MonoBehaviour {
  public bool lost { get; protected set; }

  /// <summary>
  /// Called once the item is placed; it is kept with the level's objects.
  /// </summary>
  public virtual void Spawn(LevelManager m) {
    transform.SetParent(m.transform, true);
  }
}
