/*
 * Binds one Animator IK goal to an anchor transform on a weapon. Initialize records the parent's
 * position in anchor space while the parent's rotation is briefly reset to identity, so the stored
 * offset is free of that rotation. CaptureIKOffset records the joint's inverse rotation. UpdateIK
 * then drives the goal to the anchor's pose each IK pass, with rotation corrected by that offset.
 */
using UnityEngine;

[System.Serializable]
public class WeaponAnchor
{
	public AvatarIKGoal goal;
	public float weightValue;
	public Transform joint;
	public Transform anchor;
	protected Vector3 _localAnchorPosition;
	protected Quaternion _localAnchorRotation;
	protected Quaternion _ikRotationOffset;

	public Vector3 weaponPosition { get { return joint.TransformPoint(_localAnchorPosition); } }
	public Quaternion weaponRotation { get { return joint.rotation * _localAnchorRotation; } }

	public void Initialize(Animator animator, Transform parent) {
		Quaternion parentRotation = parent.rotation;
		// The parent's rotation is zeroed only while the offsets are measured and is restored
		// below.
		parent.rotation = Quaternion.identity;
		_localAnchorPosition = anchor.InverseTransformPoint(parent.position);
		_localAnchorRotation = Quaternion.Inverse(anchor.rotation);
		animator.SetIKRotationWeight(goal, 1f);
		animator.SetIKRotation(goal, Quaternion.identity);
		parent.rotation = parentRotation;
	}

	public void CaptureIKOffset() {
		_ikRotationOffset = Quaternion.Inverse(joint.rotation);
	}

	public void UpdateIK(Animator animator, float ikWeight) {
		// Nothing is set while the animator is disabled, since Unity does not run IK then.
		if (animator.enabled == false) return;
		animator.SetIKPositionWeight(goal, ikWeight);
		animator.SetIKRotationWeight(goal, ikWeight);
		animator.SetIKPosition(goal, anchor.position);
		animator.SetIKRotation(goal, anchor.rotation * _ikRotationOffset);
    }
}
