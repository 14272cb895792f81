/*
 * Capsule flame: scales uniformly by radius and, when a capsule collider exists, stretches it to
 * span the height.
 */
using UnityEngine;

public class FlameCapsule : Flame
{
	protected CapsuleCollider _capsuleCollider;

	protected override void Awake ()
	{
		base.Awake ();
		_capsuleCollider = GetComponent<Collider> () as CapsuleCollider;
	}

	public void Create (Transform parent, Vector3 localPos, float radius, float height, float duration, bool matchRotation)
	{
		if (_capsuleCollider != null) {
			// The collider works in units divided by the radius scale. For example, radius 0.5 and
			// height 2 give h 4, a collider height of 6 and a centre y of 2.
			float h = height / radius;
			_capsuleCollider.height = h + 2;
			_capsuleCollider.center = new Vector3 (0, h * 0.5f, 0);
		}

		_transform.localScale = new Vector3(radius, radius, radius);

		Create (parent, localPos, duration, matchRotation);
	}
}
