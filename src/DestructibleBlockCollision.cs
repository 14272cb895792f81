/*
 * Forwards a bullet hit to the parent block as a break of size 3.
 */
using UnityEngine;

public class DestructibleBlockCollision : MonoBehaviour {

	public DestructibleBlock parent;

	public void Hit( BulletHitInfo info ) {
		parent.Hit( info.point, 3 );
	}
}
