using UnityEngine;

/// <summary>
/// The points a level needs for its first, second and third star, strictly increasing.
/// </summary>
public class StarSettings : ScriptableObject {
  public int starPoints0;
  public int starPoints1;
  public int starPoints2;
}
