/*
 * Base for bullet flight settings: placing a fired bullet, advancing it each frame, and building
 * the drawer that predicts its path.
 */
using UnityEngine;

public abstract class BulletMoveSettings : ScriptableObject
{
    public LayerMask collisionMask;
    public LayerMask terminateMask;
    public int bounces;

    public abstract Vector3 FireBullet(Transform t, Vector3 position, Vector3 dir);
    public abstract bool MoveBullet(Transform t, BulletPathDrawer d, ref Vector3 f, ref float flightTime, ref bool offPath, out RaycastHit h);
    public abstract BulletPathDrawer GetPathDrawer(Transform spawner, Bullet bullet, UIPointManager manager);
}
