using UnityEngine;

/// <summary>
/// One arc of a previewed bullet path, from its start (or last bounce) to its end; times run on
/// from arc to arc.
/// </summary>
public struct BulletMovePoint
{
    public Vector3 start;
    public float startTime;
    public Vector3 velocity;
    public Vector3 end;
    public float endTime;
    public RaycastHit hit;
    public bool terminate;
}
