/// <summary>
/// Sent with OnPress by InputManager: pressed is true when the press begins and false on release.
/// </summary>
public class PressInfo
{
    public bool pressed;

    public PressInfo(bool p)
    {
        pressed = p;
    }
}
