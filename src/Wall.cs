using UnityEngine;

/// <summary>
/// A solid wall centred on its position, width by height cells.
/// </summary>
public class Wall : MonoBehaviour
{
    public int width;
    public int height;
}
