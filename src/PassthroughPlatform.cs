using UnityEngine;

/// <summary>
/// A platform one cell high and width cells wide, centred on its position.
/// </summary>
public class PassthroughPlatform : MonoBehaviour
{
    public int width;
}
