using UnityEngine;

/// <summary>
/// Drives the character's Animator for aiming and firing; the weapon-holding animation fills it
/// in.
/// </summary>
public abstract class CharacterAnimation : MonoBehaviour {
	public Animator animator;

	public abstract bool looking { get; }

	/// <summary>
	/// Poses the character along dir and returns the distance from firePos to the muzzle.
	/// </summary>
	public abstract float Aim(Vector3 firePos, Vector3 dir, Vector3 reticlePos);
	public abstract void Relax();
	public abstract float Fire(Vector3 dir);
	public abstract void Idle();
}
