/// <summary>
/// What a pointer did this frame.
/// </summary>
public enum InputPhase
{
    NONE,
    BEGAN,
    HELD,
    ENDED
}
