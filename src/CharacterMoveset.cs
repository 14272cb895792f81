/*
 * Holds the serialized animation parts of one kind of move: intro segments, a loop segment, exit
 * segments, the loop anchor, blend durations and loop speed clamps. GetMove wraps these into a
 * CharacterMove sized for a given distance. Sample exists only in editor builds because of the
 * Conditional attribute, so calls to it elsewhere are removed.
 */
using System;
using System.Diagnostics;
using UnityEngine;

[Serializable]
public class CharacterMoveset {
	public AnimationSegment[] intros;
	public AnimationSegment[] exits;
	public AnimationSegment loop;
	public CharacterMovesetLoopAnchor loopAnchor;
	public float introsBlendDuration = 0.1f;
	public float exitsBlendDuration = 0.1f;
	/// <summary>
	/// With both clamps at 1, the loop's speed is never stretched unless they are changed.
	/// </summary>
	public float minimumLoopSpeedScale = 1;
	public float maximumLoopSpeedScale = 1;

	public CharacterMove GetMove(Vector3 startPosition, Vector3 endPosition, float distance, float fallLength, PlayerPointType type) {
		return new CharacterMove(this, startPosition, endPosition, distance, fallLength, type);
	}

	[Conditional("UNITY_EDITOR")]
	public void Sample(Animation anim, Transform leftFoot, Transform rightFoot, float increment) {
		for (int i = 0; i < intros.Length; i++) intros[i].Sample(anim, leftFoot, rightFoot, increment);
		for (int i = 0; i < exits.Length; i++) exits[i].Sample(anim, leftFoot, rightFoot, increment);
		if (loop != null) loop.Sample(anim, leftFoot, rightFoot, increment);
	}
}
