/*
 * Pools three flame prefabs and spawns flames that follow a parent transform for a duration, then
 * return to their pool. LoadAssets must run before the Create factories are used, and FreeAssets
 * ends their use. Trigger contacts from flames and from FlameTrigger go to OnFlameCollision, which
 * picks one reaction per collider. activeFlames counts only flames with a non-negative duration:
 * Create raises it and OnFree lowers it.
 */
using UnityEngine;
using System.Collections;

public class Flame : RecycleableObject
{
	protected static FlameCapsule _flameCapsulePrefab;
	protected static FlameBox _flameBoxPrefab;
	protected static FlameBox _flameBoxNoCollisionPrefab;

	public static int activeFlames { get; protected set; }

	public static void LoadAssets ()
	{
		_flameCapsulePrefab = (Resources.Load ("Particles/Flame_Capsule") as GameObject).GetComponent<FlameCapsule> ();
		_flameCapsulePrefab.CreateRecycler (true);

		_flameBoxPrefab = (Resources.Load ("Particles/Flame_Box") as GameObject).GetComponent<FlameBox> ();
		_flameBoxPrefab.CreateRecycler (true);

		_flameBoxNoCollisionPrefab = (Resources.Load ("Particles/Flame_Box_No_Collision") as GameObject).GetComponent<FlameBox> ();
		_flameBoxNoCollisionPrefab.CreateRecycler (true);

		activeFlames = 0;
	}

	public static void FreeAssets ()
	{
		_flameCapsulePrefab.DestroyRecycler ();
		_flameCapsulePrefab = null;

		_flameBoxPrefab.DestroyRecycler ();
		_flameBoxPrefab = null;

		_flameBoxNoCollisionPrefab.DestroyRecycler ();
		_flameBoxNoCollisionPrefab = null;

		activeFlames = 0;
	}

	public static void RecycleNonPermanentFlames ()
	{
	}

	public static FlameCapsule CreateCapsuleFlame (Transform parent, Vector3 localPos, float radius, float height, float duration, bool matchRotation=true)
	{
		FlameCapsule f = _flameCapsulePrefab.GetNext () as FlameCapsule;

		f.Create (parent, localPos, radius, height, duration, matchRotation);

		return f;
	}

	public static FlameBox CreateBoxFlame (Transform parent, Vector3 localPos, Vector3 size, float duration, bool matchRotation=true)
	{
		FlameBox f = _flameBoxPrefab.GetNext () as FlameBox;

		f.Create (parent, localPos, size, duration, matchRotation);

		return f;
	}

	public static FlameBox CreateBoxFlameNoCollision (Transform parent, Vector3 localPos, Vector3 size, float duration, bool matchRotation=true)
	{
		FlameBox f = _flameBoxNoCollisionPrefab.GetNext () as FlameBox;

		f.Create (parent, localPos, size, duration, matchRotation);

		return f;
	}

	/// <summary>
	/// Checks in the order fire node, zombie fire node, zombie, goal item. The first match returns,
	/// so a collider with several of these components gets only one reaction.
	/// </summary>
	public static void OnFlameCollision (Vector3 pos, Collider c)
	{
		FireActivationNode fn = c.GetComponent<FireActivationNode> ();
		if (fn) {
			fn.Activate ();
			return;
		}

		ZombieFireNode z = c.GetComponent<ZombieFireNode> ();
		if (z) {
			z.OnFlameContact ();
			return;
		}

		ZombieCollision zc = c.GetComponent<ZombieCollision> ();
		if (zc) {
			zc.Flame (pos);
			return;
		}
		
		LevelGoalItemPuppy lg = c.GetComponent<LevelGoalItemPuppy> ();
		if (lg) {
			lg.Flame ();
		}
	}

	protected Collider _ignore;
	protected ParticleSystem _particle;
	protected SoundReference _sound;
	protected float _duration;


	protected override void Awake ()
	{
		base.Awake ();
		_particle = GetComponent<ParticleSystem> ();
	}

	void OnTriggerEnter (Collider c)
	{
		// Skips the parent's own collider, which Create captured.
		if (_ignore == c)
			return;

		OnFlameCollision (transform.position, c);
	}

	public void Create (Transform parent, Vector3 localPosition, float duration, bool matchRotation)
	{
		_ignore = parent.GetComponent<Collider> ();

		_particle.Stop (true);
		_particle.Play (true);

		// A negative duration means the flame lasts until its parent is gone, and such flames are
		// left out of activeFlames.
		if (duration >= 0)
			activeFlames++;

		_sound = SFXManager.PlaySound ("flame", true, 0f, 1f, 0f, false, 1f);

		StartCoroutine (DelayedDeactivate (parent, localPosition, duration, matchRotation));
	}

	public override void OnFree ()
	{
		base.OnFree ();
		// _duration is set on the coroutine's first synchronous step inside Create, so this check
		// matches the earlier increment.
		if (_duration >= 0)
			activeFlames--;

		_sound.Stop ();
	}

	protected IEnumerator DelayedDeactivate (Transform parent, Vector3 localPosition, float duration, bool matchRotation)
	{
		_duration = duration;
		float d = 0;

		// The flame re-anchors every frame. With matchRotation the offset is in the parent's local
		// space; otherwise it is a plain world offset from the parent.
		while (duration < 0 || d < duration) {
			// A destroyed parent ends even a negative-duration flame.
			if (!parent)
				break;
			if (matchRotation) {
				_transform.position = parent.TransformPoint (localPosition);
				_transform.rotation = parent.rotation;
			} else
				_transform.position = parent.position + localPosition;

			d += Time.deltaTime;
			yield return 0;
		}

		_particle.Stop (true);
		Free ();
	}
}
