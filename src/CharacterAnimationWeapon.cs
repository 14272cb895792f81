/*
 * Drives a weapon-holding character's Animator. Aim bends the body through a normalized aim state,
 * places and points the weapon, and sets the IK and look-at weight targets to 1, while Relax sets
 * them to 0. LateUpdate moves the actual weights toward those targets and gives the IK weight to
 * the weapon. OnAnimatorIK then applies the look-at point and weight in each IK pass. Fire and
 * Idle only switch animator states, and Fire also tells the weapon to fire.
 */
using UnityEngine;

public class CharacterAnimationWeapon : CharacterAnimation {
	public CharacterWeapon weapon;
	public AnimationCurve weaponDistanceCurve;
	public float maxWeaponDistance;
	protected Transform _weaponTransform;
	protected int _aimState;
	protected int _recoilState;
	protected int _idleState;
	protected float _targetIkValue;
	protected Vector3 _targetLookPoint;
	protected float _targetLookValue;
	protected float _lookWeight;
	protected bool _aiming;
	protected float _aimDirection;
	protected float _ikWeight = 1.0f;

	/// <summary>
	/// The look weight ramps rather than jumps, so this only reports true once the ramp toward 1 is
	/// nearly done.
	/// </summary>
	public override bool looking { get { return _lookWeight > 0.95f; } }

	private void Awake() {
		_weaponTransform = weapon.transform;
		_aimState = Animator.StringToHash("Aim");
		_recoilState = Animator.StringToHash("Shooting Recoil");
		_idleState = Animator.StringToHash("Idle");
	}

	private void OnAnimatorIK(int layer) {
		weapon.UpdateIK();
		animator.SetLookAtPosition(_targetLookPoint);
		animator.SetLookAtWeight(_lookWeight);
	}

	private void LateUpdate() {
		float offset;
		// Targets are only ever 0 or 1, so stepping toward them at 5 per second reaches them in
		// about 0.2 s, and the clamp absorbs the last step's overshoot.
		if (_targetIkValue > _ikWeight) offset = 1.0f;
		else if (_targetIkValue < _ikWeight) offset = -1.0f;
		else offset = 0.0f;
		_ikWeight += 5.0f * Time.deltaTime * offset;
		_ikWeight = Mathf.Clamp(_ikWeight, 0.0f, 1.0f);
		weapon.ikWeight = _ikWeight;
		if (_targetLookValue > _lookWeight) offset = 1.0f;
		else if (_targetLookValue < _lookWeight) offset = -1.0f;
		else offset = 0.0f;
		_lookWeight += 5.0f * Time.deltaTime * offset;
		_lookWeight = Mathf.Clamp(_lookWeight, 0.0f, 1.0f);
		// With the animator disabled, Unity does not call OnAnimatorIK, so the weapon's IK update
		// runs here instead.
		if (animator.enabled == false) weapon.UpdateIK();
	}

	public override float Aim(Vector3 firePos, Vector3 dir, Vector3 reticlePos) {
		float angle = Vector3.Angle(Vector3.up, dir);
		// The angle from straight up is 0 to 180 and is normalized to 0 to 1. A horizontal aim
		// gives 90°, so the curve is sampled at 0.5 and the aim state plays from half its
		// normalized time.
		float distance = weaponDistanceCurve.Evaluate(angle / 180.0f) * maxWeaponDistance;
		animator.Play(_aimState, 0, angle / 180.0f);
		_aiming = true;
		_aimDirection = angle;
		_targetIkValue = 1.0f;
		_targetLookValue = 1.0f;
		_targetLookPoint = reticlePos;
		_weaponTransform.right = dir;
		_weaponTransform.localPosition = firePos + (dir * distance);
		// The result is the distance along dir from firePos to the muzzle: the curve-scaled offset
		// plus the weapon's own muzzle offset.
		return distance + weapon.muzzleOffset;
	}

	public override void Relax() {
		_targetIkValue = 0.0f;
		_targetLookValue = 0.0f;
	}

	public override float Fire(Vector3 dir) {
		animator.Play(_recoilState);
		weapon.Fire(dir);
		return 0.0f;
	}

	public override void Idle() {
		animator.Play(_idleState);
	}
}
