/*
 * Base for path predictors. Draw refreshes one move point per arc, and the flying bullet later
 * replays these points.
 */
using UnityEngine;

public abstract class BulletPathDrawer
{
    public BulletMovePoint[] points {
        get;
        protected set;
    }

    public Material material {
        get;
        protected set;
    }

    public abstract void Draw(Vector3 muzzlePosition, Vector3 reticlePosition);
}
