using UnityEngine;

/// <summary>
/// What a bullet passes to the object it hits; point is where it struck.
/// </summary>
public class BulletHitInfo
{
    public Vector3 point;
}
