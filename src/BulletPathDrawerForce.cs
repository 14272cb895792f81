/*
 * Predicts and draws a bouncing path from the muzzle toward the reticle. Draw chains one arc per
 * bounce, passing position and velocity by reference so each arc starts where the previous one
 * ended. It stores a BulletMovePoint per arc for BulletMoveSettingsForce to replay. Along the way
 * it reports crossed zombie nodes and any goal item that is hit. After a terminating hit, the
 * remaining arcs are collapsed.
 */
using UnityEngine;

public class BulletPathDrawerForce : BulletPathDrawer
{
    protected Bullet _bullet;
    protected UIPointManager _manager;
    protected ArcDrawer[] _arcs;

    protected float _minVelocity;
    protected float _maxVelocity;
    protected Vector3 _acceleration;
    protected float _bounceMultiplier;
    protected LayerMask _collisionMask;
    protected LayerMask _terminateMask;

    public BulletPathDrawerForce(Transform spawner, Bullet b, UIPointManager manager, Material pathMaterial, int bounces, float minV, 
                                  float maxV, Vector3 acceleration, float multiplier, LayerMask cMask, LayerMask tMask)
    {
        // The copy keeps material changes local to this drawer rather than the shared asset.
        material = Object.Instantiate<Material>(pathMaterial);
        _bullet = b;
        _manager = manager;
        _minVelocity = minV;
        _maxVelocity = maxV;
        _acceleration = acceleration;
        _bounceMultiplier = multiplier;
        _collisionMask = cMask;
        _terminateMask = tMask;
        _arcs = new ArcDrawer[bounces];
        for(int i = 0; i < _arcs.Length; i++)
        {
            // One arc line per bounce, sized for the 200 steps DrawArc samples.
            _arcs[i] = new ArcDrawer(spawner, 200, 0.25f, material);
        }

        points = new BulletMovePoint[bounces];
    }

    public override void Draw(Vector3 muzzlePosition, Vector3 reticlePosition)
	{
        float targetLength = Vector3.Distance(muzzlePosition, reticlePosition);
        // Aim distance sets launch speed. A distance of 10 or less gives minimum velocity, 30 or
        // more gives maximum, and 20 gives halfway.
        float t = Mathf.Clamp((targetLength - 10f) / 20f, 0f, 1f);
		
		Vector3 pos = muzzlePosition;
		Vector3 force = (reticlePosition - muzzlePosition).normalized * Mathf.Lerp(_minVelocity, _maxVelocity, t);
		for(int i = 0; i < _arcs.Length; i++)
		{
            float time;
            bool terminate;
			if(i == 0)
			{
                time = 0f;
                terminate = false;
			}
			else
			{
				time = points[i-1].endTime;
                // A terminated arc marks the arc after it, and DrawNullArc also sets terminate. So
                // every arc after the first terminating hit is empty.
                terminate = points[i-1].terminate;
			}

            if(!terminate)
            {
                points[i] = DrawArc(i, time, ref pos, ref force);
            }
            else
            {
                points[i] = DrawNullArc(i, time, ref pos, ref force);
            }
		}
	}

	protected BulletMovePoint DrawArc(int ind, float startTime, ref Vector3 pos, ref Vector3 force)
	{
		BulletMovePoint move;
		move = new BulletMovePoint();
		Vector3 lastPos = pos;
		Vector3 raycastStart = lastPos;
		float raycastCast = 0f;
		float lastT = 0.0f;
		float lastDist = 0f;

		move.start = lastPos;
		move.startTime = startTime;
		move.velocity = force;

		int usedSegs = 0;
		for(int i = 1; i <= 200; i++)
		{
			// 200 steps of 0.05 cover 10 seconds of flight. Each position is computed from the arc
			// start rather than accumulated.
			float t = i * 0.05f;
			Vector3 nextPos = pos + new Vector3(
				force.x * t + 0.5f * _acceleration.x * t * t,
				force.y * t + 0.5f * _acceleration.y * t * t,
				0f
			);

			float sectionCast = Vector3.Distance(lastPos, nextPos);
			raycastCast += sectionCast;
			// Raycasts are batched. Path length is summed until it passes 1 unit, and then one ray
			// from the batch start covers the whole batch.
			if(raycastCast > 1f)
			{
				Vector3 dir = (nextPos - raycastStart).normalized;
				RaycastHit hit;
				if(Physics.Raycast(raycastStart, dir, out hit, raycastCast, _collisionMask.value))
				{
					pos = hit.point;
					// Interpolates the hit time within the batch. With lastT 0.5 and t 0.7, a hit
					// at half of raycastCast gives 0.6.
					float tFinal = lastT + hit.distance / raycastCast * (t - lastT);
					// The velocity at the hit, reflected and scaled, becomes the force the next
					// arc starts with.
					force = Vector3.Reflect(new Vector3(force.x + _acceleration.x * tFinal, force.y + _acceleration.y * tFinal, 0f), hit.normal) * _bounceMultiplier;
				    Vector3 segmentDir = (nextPos - lastPos).normalized;
					_arcs[ind].SetSegment(i - 1, lastPos, segmentDir, lastDist);
					_arcs[ind].SetSegment(i, hit.point, segmentDir, hit.distance);
					usedSegs = i+1;

					HighlightZombies(new Ray(raycastStart, dir), hit.distance + 0.1f);

					move.end = hit.point;
					move.endTime = startTime + tFinal;
					move.hit = hit;
                    
                    // A hit on a layer in the terminate mask stops all later arcs.
                    move.terminate = (_terminateMask.value & 1 << hit.collider.gameObject.layer) != 0;

                    LevelGoalItem goalItem = hit.collider.GetComponent<LevelGoalItem>();
                    if(goalItem)
                    {
                        _manager.TargetGoalItem(goalItem);
                    }

					break;
				}

                HighlightZombies(new Ray(raycastStart, dir), raycastCast + 0.05f);

				//Set up for the next raycast
				raycastCast = 0f;
				raycastStart = nextPos;
				lastT = t;
			}

            usedSegs = i;
            _arcs[ind].SetSegment(i - 1, lastPos, (nextPos - lastPos).normalized, lastDist);
			lastPos = nextPos;
			move.end = nextPos;
			move.endTime = startTime + t;

			// Kept so the next step's segment receives this step's length.
			lastDist = sectionCast;
		}

		// An arc that hits nothing hands on its end point and its velocity there (t = 200 * 0.05),
		// so the next arc goes on from where this one stopped.
		if(move.hit.collider == null)
		{
			pos = move.end;
			force = new Vector3(force.x + _acceleration.x * 10f, force.y + _acceleration.y * 10f, 0f);
		}

		_arcs[ind].ApplySegmentChanges(usedSegs);
		return move;
	}

    protected BulletMovePoint DrawNullArc(int ind, float startTime, ref Vector3 pos, ref Vector3 force)
    {
        // Builds a move with zero length and zero duration, an empty hit and terminate set, and
        // collapses its line to one zero segment.
        BulletMovePoint move = new BulletMovePoint();
        move.start = pos;
        move.startTime = startTime;
        move.velocity = force;
        move.end = pos;
        move.endTime = startTime;
        move.hit = new RaycastHit();
        move.terminate = true;

        _arcs[ind].SetSegment(0, Vector3.zero, Vector3.zero, 0f);
        _arcs[ind].ApplySegmentChanges(1);

        return move;
    }

    protected void HighlightZombies(Ray r, float distance)
    {
        // Walks the ray through up to 20 hits on layer 8. After each hit it steps 0.1 past the hit
        // point and subtracts that distance from the budget, so objects behind the first hit also
        // reach every zombie node.
        float t = distance;
        for(int i = 0; i < 20; i++)
        {
            if(t <= 0f)
            {
                return; //Stop looking
            }

            RaycastHit hit;
            if(!Physics.Raycast(r, out hit, t, 1 << 8))
            {
                return; //Stop looking
            }
            for(int j = 0; j < _bullet.zombieNodes.Length; j++)
            {
                _bullet.zombieNodes[j].PathIntersect(_manager, hit);
            }

            t -= hit.distance + 0.1f;
            r.origin = hit.point + r.direction * 0.1f;
        }
    }
}
