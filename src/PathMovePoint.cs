using UnityEngine;

/// <summary>
/// A point of a level's walking path. A Static point starts a flat run to the next point, so it is
/// never the last one; the types follow the order of PlayerPointType.
/// </summary>
[System.Serializable]
public class PathMovePoint {
  public enum PathMovePointType {
    Static,
    Climb,
    Slide,
    Fall,
    Stop
  }

  public Vector3 position;
  public PathMovePointType type;
}
