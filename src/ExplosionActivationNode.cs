using UnityEngine;

/// <summary>
/// Lets an explosion set off the crate it sits on: each activation counts as a hit from the
/// explosion's centre, so the crate slides away and, with no hits left, detonates.
/// </summary>
public class ExplosionActivationNode : MonoBehaviour
{
	public Explosive explosive;

	public void Activate (Vector3 position, float radius, float force)
	{
		// A detonated crate is gone, however many explosions still reach its node.
		if (explosive)
			explosive.Hit (position);
	}
}
