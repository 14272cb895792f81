using UnityEngine;

/// <summary>
/// A point of the path the character moves along, 1 unit above where its feet stand, with the
/// kind of move that starts there.
/// </summary>
public struct SelectedPlayerPathMovePoint {
	public Vector3 position;
	public PlayerPointType type;
}
