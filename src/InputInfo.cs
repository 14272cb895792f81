using UnityEngine;

/// <summary>
/// The state of one pointer this frame, as InputManager keeps it.
/// </summary>
public class InputInfo
{
    public InputPhase inputPhase;
    public Vector2 position;
}
