/*
 * Moves a bullet under constant acceleration, with bounces. While on path, it replays the arcs its
 * drawer predicted, using each point's start, velocity and times, so the bullet follows the drawn
 * line. After a rejected bounce, an unexpected hit or the last arc, it switches to per-frame
 * integration with raycasts. MoveBullet returns true on a frame with a hit, and f then holds the
 * reflected velocity.
 */
using UnityEngine;

public class BulletMoveSettingsForce : BulletMoveSettings
{
    public float velocity;
    public float range;
    public Vector3 acceleration;
    public float bounceMultiplier = 1f;
    public Material pathMaterial;

    public override Vector3 FireBullet(Transform t, Vector3 position, Vector3 dir)
    {
        t.position = position;
        t.right = dir;

        return dir * velocity;
    }

    public override bool MoveBullet(Transform t, BulletPathDrawer d, ref Vector3 f, ref float flightTime, ref bool offPath, out RaycastHit h)
    {
        if(!offPath)
        {
            return MoveOnPath(t, d, ref f, ref flightTime, ref offPath, out h);
        }
        else
        {
            return MoveOffPath(t, d, ref f, ref flightTime, ref offPath, out h);
        }
    }

    public override BulletPathDrawer GetPathDrawer(Transform spawner, Bullet bullet, UIPointManager manager)
    {
        // The drawer scales launch speed between velocity and velocity + range according to aim
        // distance.
        return new BulletPathDrawerForce(spawner, bullet, manager, pathMaterial, bounces, velocity, velocity + range, acceleration,
                                         bounceMultiplier, collisionMask, terminateMask);
    }

    protected bool MoveOnPath(Transform t, BulletPathDrawer d, ref Vector3 f, ref float flightTime, ref bool offPath, out RaycastHit h)
    {
        int startInd = 0;
        for(int i = 0; i < d.points.Length; i++)
        {
            if(flightTime < d.points[i].endTime)
            {
                startInd = i;
                break;
            }
        }

        flightTime += Time.deltaTime;

        // An endInd of -1 means the advanced time lies beyond the last predicted arc. startInd
        // falls back to 0 when no arc contains flightTime.
        int endInd = -1;
        for(int i = 0; i < d.points.Length; i++)
        {
            if(flightTime < d.points[i].endTime)
            {
                endInd = i;
                break;
            }
        }

        //Find collision
        Vector3 lastPos = t.position;

        if(startInd != endInd)
        {
            //We've hit our endpoint, so see if we should bounce
            if(d.points[startInd].terminate || d.points[startInd].hit.collider == null ||
               (collisionMask.value & 1 << d.points[startInd].hit.collider.gameObject.layer) == 0x00 ||
               !d.points[startInd].hit.collider.Raycast(new Ray(lastPos, (d.points[startInd].end - lastPos).normalized), out h, Vector3.Distance(d.points[startInd].end, lastPos) + 0.2f))
            {
                // Reached unless the end point was a real bounce. A real bounce is a
                // non-terminating hit on a collider whose layer is in collisionMask (1 << layer
                // binds before &), and a ray toward the end point, extended 0.2, must still hit
                // that collider.
                offPath = true;
                return MoveOffPath(t, d, ref f, ref flightTime, ref offPath, out h);
            }

            h = d.points[startInd].hit;

            t.position = d.points[startInd].end;
            // Snapping flightTime to the end time drops the rest of this frame, so the next arc's
            // timing matches the drawing.
            flightTime = d.points[startInd].endTime;

            if(endInd == -1)
            {
                offPath = true;
                // No later arc exists. The bounce uses the arc's end velocity, which is its start
                // velocity plus acceleration times its duration, and flight continues off path.
                f = Vector3.Reflect(d.points[startInd].velocity + acceleration * (d.points[startInd].endTime - d.points[startInd].startTime),
                                    h.normal) * bounceMultiplier;
            }
            else
            {
                f = d.points[endInd].velocity;
            }

            return true;
        }

        //Predict trajectory
        Vector3 force = d.points[endInd].velocity;
        // Uses the same closed-form position as the drawer: the arc's start plus the motion over
        // the time since the arc began, with z kept at 0.
        float time = flightTime - d.points[endInd].startTime;

        t.position = d.points[endInd].start + new Vector3(
            force.x * time + 0.5f * acceleration.x * time * time,
            force.y * time + 0.5f * acceleration.y * time * time,
            0f
        );

        Vector3 dir = (t.position - lastPos).normalized;

        t.right = dir;

        //See if we hit anything on the way there
        if(Physics.Raycast(lastPos, dir, out h, Vector3.Distance(t.position, lastPos), collisionMask.value))
        {
            // Something lies between the last and new positions. The bullet stops there and
            // bounces with its velocity at this moment.
            offPath = true;
            t.position = h.point;
            f = Vector3.Reflect(d.points[endInd].velocity + acceleration * time, h.normal) * bounceMultiplier;
            return true;
        }

        f = d.points[endInd].velocity + acceleration * time;
        return false;
    }

    protected bool MoveOffPath(Transform t, BulletPathDrawer d, ref Vector3 f, ref float flightTime, ref bool offPath, out RaycastHit h)
    {
        Vector3 lastPos = t.position;
        // Euler step: the position moves with the current velocity, and acceleration is added
        // afterwards only when nothing is hit.
        t.position += f * Time.deltaTime;

        Vector3 dir = (t.position - lastPos).normalized;
        t.right = dir;

        flightTime += Time.deltaTime;

        if(!Physics.Raycast(lastPos, dir, out h, Vector3.Distance(t.position, lastPos), collisionMask.value))
        {
            f += acceleration * Time.deltaTime;
            return false; //Nothing to report, move on
        }

        t.position = h.point;
        f = Vector3.Reflect(f, h.normal) * bounceMultiplier;
        return true;
    }
}
