/*
 * Runs area explosions from static state. LoadParticle fills the two pooled particle prefabs that
 * both Create methods draw from, and FreeParticle clears them, so explosions must happen between
 * those two calls. CreateExplosion gives each collider in the sphere one reaction, then plays the
 * shared effects and raises onExplosion.
 */
using UnityEngine;

public class Explosion
{

	protected static RecycleableAnimation _explosionParticle;
	protected static RecycleableAnimation _explosionParticleSmall;

	/// <summary>
	/// Raised last in CreateExplosion, after the effects, with the blast centre. The small effect
	/// never raises it.
	/// </summary>
	public static event System.Action<Vector3> onExplosion;

	public static void LoadParticle ()
	{
		_explosionParticle = (Resources.Load ("Particles/Explosion_Sprite") as GameObject).GetComponent<RecycleableAnimation> ();
		_explosionParticle.CreateRecycler (true);

		_explosionParticleSmall = (Resources.Load ("Particles/Explosion_Sprite_Small") as GameObject).GetComponent<RecycleableAnimation> ();
		_explosionParticleSmall.CreateRecycler (true);
	}

	public static void FreeParticle ()
	{
		_explosionParticle.DestroyRecycler ();
		_explosionParticle = null;

		_explosionParticleSmall.DestroyRecycler ();
		_explosionParticleSmall = null;
	}
	
	public static void CreateExplosion (Vector3 position, float radius, float force, Collider ignore=null, string sound=null)
	{
		Collider[] colliders = Physics.OverlapSphere (position, radius, 4198144);

		// Each collider gets at most one reaction, checked in the order zombie, activation node,
		// then goal item. The ignored collider is skipped entirely.
		for (int i = 0; i < colliders.Length; i++) {
			if (colliders [i] == ignore)
				continue;

			ZombieCollision zc = colliders [i].GetComponent<ZombieCollision> ();

			if (zc) {
				// Zombies get a tenth of the force, so 50 becomes 5, while activation nodes get
				// the full force.
				zc.KillExplosion (position, radius, force*0.1f);
			}
			else {
				ExplosionActivationNode n = colliders [i].GetComponent<ExplosionActivationNode> ();

				if (n) {
					n.Activate (position, radius, force);
				}
				else {
					LevelGoalItemPuppy lg = colliders [i].GetComponent<LevelGoalItemPuppy> ();

					if (lg) {
						lg.Explode ();
					}
				}
			}
		}

		_explosionParticle.GetNext (position, Quaternion.identity);

		// A null or empty sound falls back to the default explosion clip.
		if (string.IsNullOrEmpty (sound))
		SFXManager.PlaySound ("explosion", false, 0f, 1f, 0f, true, 1f);
		else
			SFXManager.PlaySound (sound, false, 0f, 1f, 0f, true, 1f);

		CameraShake.Shake (new Vector2 (2, 2), 0.3f, false);
		CameraScreenFlash.Flash (0.04f);

		if (onExplosion != null)
			onExplosion (position);
	}

	public static void CreateExplosionEffectSmall (Vector3 position)
	{
		_explosionParticleSmall.GetNext (position, Quaternion.identity);
		SFXManager.PlaySound ("explosion", false, 0f, 1f, 0f, true, 1f);

		CameraShake.Shake (new Vector2 (0.25f, 0.25f), 0.3f, false);
	}
}
