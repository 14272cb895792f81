using UnityEngine;

/// <summary>
/// A puppy to keep safe: an explosion or a flame that reaches it loses it, once.
/// </summary>
public class LevelGoalItemPuppy : LevelGoalItem {
  public void Explode() {
    Lose();
  }

  public void Flame() {
    Lose();
  }

  protected void Lose() {
    if (lost) {
      return;
    }

    lost = true;
    gameObject.SetActive(false);
  }
}
