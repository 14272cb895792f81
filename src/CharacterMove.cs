/*
 * Describes one move between two path points, built from a moveset's intro segments, a repeated
 * loop segment and exit segments. The constructor sizes these parts once. For a distance of zero
 * or more, SampleMove fits intros and exits into the distance and fills the rest with loop. For a
 * negative distance, the move is a fall: its duration comes from the free-fall formula and
 * SampleFall divides it. The cached part lengths and positions then serve every query. Update
 * gives the position at a time (horizontal from segment animation plus a vertical fall offset),
 * TimeToDistance maps travel back to time, and the weight methods let the caller blend
 * neighbouring moves.
 */
using System;
using UnityEngine;

public class CharacterMove {
	public float length;
	public float distance;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float startingFallLength;
	public float fallLength;
	public PlayerPointType pointType;
	CharacterMoveset _moveset;
	float _introsLength;
	float _exitsLength;
	float _loopLength;
	float _loopScale = 1f;
	Vector3 _introsPosition;
	Vector3 _exitsPosition;
	Vector3 _loopPosition;

    public CharacterMove(CharacterMoveset m, Vector3 start, Vector3 end, float dist, float startFall, PlayerPointType type)
    {
		_moveset = m;
		distance = dist;
		startPosition = start;
		endPosition = end;
		startingFallLength = startFall;
		pointType = type;
		if (dist < 0) {
			// Both distance and gravity.y are negative, so this is t = sqrt(2d/g) in positive
			// terms. For example, distance -4.905 with gravity -9.81 gives sqrt(1) = 1 s of fall.
			fallLength = Mathf.Sqrt(distance / (0.5f * Physics.gravity.y));
			SampleFall();
        } else {
			SampleMove();
			fallLength = 0;
			if (m.exits.Length > 0) {
				// A horizontal move carries the last exit's fall length, capped by the total exit
				// time.
				fallLength = Mathf.Min(m.exits[m.exits.Length - 1].fallLength, _exitsLength);
			}
		}
	}

	public Vector3 Update(Animation anim, float time, float deltaTime, float weight, Action eventCallback) {
		Vector3 horizontal = UpdateMovePosition(anim, time, deltaTime, weight, eventCallback);
		// Horizontal travel and vertical drop are computed separately and added.
		return horizontal + UpdateFallPosition(time);
	}

	public void SetFirstFrameWeight(Animation anim, float weight) {
		// The first frame belongs to the first part that actually plays: intros if they kept any
		// time, else the loop, else the first exit.
		if ((_introsLength > 0) && (_moveset.intros.Length > 0)) _moveset.intros[0].SetFirstFrameWeight(anim, weight);
		else if (_loopLength > 0) _moveset.loop.SetFirstFrameWeight(anim, weight);
		else if (_moveset.exits.Length > 0) _moveset.exits[0].SetFirstFrameWeight(anim, weight);
	}

	public void SetLastFrameWeight(Animation anim, float weight) {
		if (_moveset.exits.Length > 0) _moveset.exits[_moveset.exits.Length - 1].SetLastFrameWeight(anim, weight);
		else _moveset.loop.SetLastFrameWeight(anim, weight);
	}

	public void EndUpdate(Animation anim) {
		int i;
		// Every segment is finished each frame, whether or not it played, so no segment keeps
		// state from an earlier frame.
		for (i = 0; i < _moveset.intros.Length; i++) _moveset.intros[i].FinishUpdateAnimation(anim);
		for (i = 0; i < _moveset.exits.Length; i++) _moveset.exits[i].FinishUpdateAnimation(anim);
		_moveset.loop.FinishUpdateAnimation(anim);
	}

	/// <summary>
	/// CharacterMover feeds this into the next move as its starting fall, so chained falls keep
	/// accelerating.
	/// </summary>
	public float GetTotalFallLength() {
		if (_moveset.exits.Length == 0) return 0;
		return _moveset.exits[_moveset.exits.Length - 1].fallLength;
	}

	/// <summary>
	/// Walks intros, then loop, then exits, subtracting each part's x travel and adding its time
	/// until the remaining distance lands inside a part. Past the end, it returns the full length.
	/// </summary>
	public float TimeToDistance(float distance) {
		float time = 0;
		if (distance > _introsPosition.x) {
			distance -= _introsPosition.x;
			time += _introsLength;
		} else {
			for (int i = 0; i < _moveset.intros.Length; i++) {
				if (distance < _moveset.intros[i].distance) {
					return time + _moveset.intros[i].GetTimeToDistance(distance);
				} else {
					distance -= _moveset.intros[i].distance;
					time += _moveset.intros[i].length;
				}
			}
		}
		if (distance > _loopPosition.x) {
			distance -= _loopPosition.x;
			time += _loopLength;
		} else {
			// Whole loop cycles plus a partial one. For example, with loop distance 2 and loop
			// length 1, a distance of 5 gives loopDist 2.5, so 2 s plus the time to cover 1 unit
			// within a cycle. An END anchor measures the partial cycle back from the cycle's end.
			float loopDist = distance / _moveset.loop.distance;
			float loopTrunc = Mathf.Floor(loopDist);
			if (_moveset.loopAnchor == CharacterMovesetLoopAnchor.START) {
				return time + loopTrunc * _moveset.loop.length + _moveset.loop.GetTimeToDistance((loopDist - loopTrunc) * _moveset.loop.distance);
			}
			return time + loopTrunc * _moveset.loop.length + (_moveset.loop.length - _moveset.loop.GetTimeToDistance(_moveset.loop.distance - ((loopDist - loopTrunc) * _moveset.loop.distance)));
		}
		for (int i = _moveset.exits.Length - 1; i >= 0; i--) {
			if (_moveset.exits[i].distance > distance) {
				return time + (_moveset.exits[i].length - _moveset.exits[i].GetTimeToDistance(_moveset.exits[i].distance - distance));
			} else {
				distance -= _moveset.exits[i].distance;
				time += _moveset.exits[i].length;
			}
		}
		return length;
	}

    protected void SampleMove()
    {
		CharacterMoveset m = _moveset;
		int i;
		float introsDist = 0f, exitsDist = 0f, loopDist = 0f;
		_introsLength = 0;
		_introsPosition = Vector3.zero;

		for (i = 0; i < m.intros.Length; i++) {
			_introsLength += m.intros[i].length;
			float dist = m.intros[i].distance;
			introsDist += dist;
			_introsPosition += m.intros[i].PositionAtDistance(dist);
		}
		_exitsLength = 0;
		_exitsPosition = Vector3.zero;
		for (i = 0; i < m.exits.Length; i++) {
			_exitsLength += m.exits[i].length;
			float dist = m.exits[i].distance;
			exitsDist += dist;
			_exitsPosition += m.exits[i].PositionAtDistance(dist);
		}
		float introsExitsDist = introsDist + exitsDist;
		// When intros plus exits overrun the distance, both are cut in proportion to their share.
		// For example, with intros 3, exits 1 and distance 2, the cutoff is 2, so the intros keep
		// 1.5, the exits keep 0.5 and the loop gets 0.
		if (introsExitsDist > distance) {
			float cutoffDist = introsExitsDist - distance;
			introsDist -= (introsDist / introsExitsDist) * cutoffDist;
			exitsDist -= (exitsDist / introsExitsDist) * cutoffDist;

			float currentIntroDist = introsDist;
			_introsLength = 0;
			_introsPosition = Vector3.zero;
			// Intros are kept from the start: whole segments until the cut falls inside one, which
			// then plays only up to the remaining distance.
			for (i = 0; i < m.intros.Length; i++) {
				float dist = m.intros[i].distance;
				if (dist > currentIntroDist) {
					_introsLength += m.intros[i].GetTimeToDistance(currentIntroDist);
					_introsPosition += m.intros[i].PositionAtDistance(currentIntroDist);
					break;
				} else {
					_introsLength += m.intros[i].length;
					_introsPosition += m.intros[i].endPosition;
					currentIntroDist -= dist;
				}
			}

			float currentExitDist = exitsDist;
			_exitsLength = 0;
			_exitsPosition = Vector3.zero;
			// Exits are kept from the end, walking backwards: the segment holding the cut plays
			// from the cut point to its end.
			for (i = m.exits.Length - 1; i >= 0; i--) {
				float dist = m.exits[i].distance;
				if (dist > currentExitDist) {
					_exitsLength += m.exits[i].length - m.exits[i].GetTimeToDistance(m.exits[i].distance - currentExitDist);
					_exitsPosition += m.exits[i].endPosition - m.exits[i].PositionAtDistance(currentExitDist);
					break;
				} else {
					_exitsLength += m.exits[i].length;
					_exitsPosition += m.exits[i].endPosition;
					currentExitDist -= dist;
				}
			}

			introsExitsDist = distance;

		}
		// The loop covers whatever distance remains, measured in cycles of loop.distance.
		loopDist = distance - introsExitsDist;
		_loopPosition = _moveset.loop.PositionAtDistance(loopDist);
		float loopTime = loopDist / m.loop.distance;
		float loopTimeTrunc = Mathf.Floor(loopTime);
		// A START anchor puts the partial cycle last, and an END anchor puts it first.
		if (_moveset.loopAnchor == CharacterMovesetLoopAnchor.START) {
			_loopLength = loopTimeTrunc * m.loop.length + m.loop.GetTimeToDistance((loopTime - loopTimeTrunc) * m.loop.distance);
		} else {
			_loopLength = loopTimeTrunc * m.loop.length + (m.loop.length - m.loop.GetTimeToDistance(m.loop.distance - ((loopTime - loopTimeTrunc) * m.loop.distance)));
		}
		// The scale stretches loop time so that the rounded number of whole cycles fills
		// _loopLength. For example, with 2.4 cycles of length 1, rounding gives 2, so the scale is
		// about 2/2.4 ≈ 0.83 before the clamp. The default clamps of 1 and 1 keep it at 1.
		float loopRounded = Mathf.Round(loopTime);
		if (loopRounded > 0) {
			_loopScale = Mathf.Clamp((loopRounded * m.loop.length) / _loopLength, _moveset.minimumLoopSpeedScale, _moveset.maximumLoopSpeedScale);
		} else {
			_loopScale = 1.0f;
		}
		length = _introsLength + _exitsLength + _loopLength;
	}

    /// <summary>
    /// Here the lengths are fall times. Intros and exits are trimmed in proportion to fit the
    /// remaining fall, and the loop gets the rest. For example, intro 0.3 plus exit 0.2 against a
    /// target of 1.0 leaves 0.5 of loop. Positions are zeroed because a fall has no horizontal
    /// travel of its own.
    /// </summary>
    protected void SampleFall()
    {
		CharacterMoveset m = _moveset;
		// The fall already built up by earlier moves is removed from this one's total.
		float targetFallLength = fallLength - startingFallLength;
		float introsFall = 0, exitsFall = 0;
		int i;
		_introsLength = 0;
		for (i = 0; i < m.intros.Length; i++) {
			introsFall += m.intros[i].fallLength;
			_introsLength += m.intros[i].length;
		}
		_exitsLength = 0;
		for (i = 0; i < m.exits.Length; i++) {
			exitsFall += m.exits[i].fallLength;
			_exitsLength += m.exits[i].length;
		}
		float introsExitsFall = introsFall + exitsFall;
		if (introsExitsFall > targetFallLength) {
			float cutoffFall = introsExitsFall - targetFallLength;
			float introsCutoff = (introsFall / introsExitsFall) * cutoffFall;
			float exitsCutoff = (exitsFall / introsExitsFall) * cutoffFall;
			_introsLength -= introsCutoff;
			_exitsLength -= exitsCutoff;
			introsFall -= introsCutoff;
			exitsFall -= exitsCutoff;
			introsExitsFall = targetFallLength;
		}
		_loopLength = targetFallLength - introsExitsFall;
		length = _introsLength + _exitsLength + _loopLength;
		_introsPosition = Vector3.zero;
		_loopPosition = Vector3.zero;
		_exitsPosition = Vector3.zero;
	}

    protected Vector3 UpdateMovePosition(Animation anim, float time, float deltaTime, float weight, Action eventCallback)
    {
        Vector3 outPos = startPosition;
		float target = time;
		float animWeight;
		if (target < _introsLength) {
			for (int i = 0; i < _moveset.intros.Length; i++) {
				if (_moveset.intros[i].length > target) {
					// The intro's weight fades out over introsBlendDuration before the intros end,
					// and the remainder goes to the loop or first exit frame. For example, with
					// intros ending at 1 s and a blend of 0.1, time 0.95 gives 0.5.
					animWeight = Mathf.Clamp((_introsLength - time) / _moveset.introsBlendDuration, 0f, 1f);
					if (_loopLength > 0) {
						_moveset.loop.SetFrameWeight(anim, time - _introsLength, (1f - animWeight) * weight);
					} else if (_moveset.exits.Length > 0) _moveset.exits[0].SetFirstFrameWeight(anim, (1f - animWeight) * weight);
					outPos = outPos + _moveset.intros[i].UpdateAnimation(anim, target, animWeight * weight);
					// Depth is taken directly from the segment rather than accumulated.
					outPos.z = _moveset.intros[i].GetDepth(target);
					// The event fires if one lies between the previous frame's time and this one.
					if (_moveset.intros[i].CheckEvent(Mathf.Max(target - deltaTime, 0), target)) eventCallback();
					return outPos;
				} else {
					outPos = outPos + _moveset.intros[i].endPosition;
					target -= _moveset.intros[i].length;
				}
			}
		} else {
			target -= _introsLength;
			outPos = outPos + _introsPosition;
		}

		if (target < _loopLength) {
			float scaledTarget;
			if (_moveset.loopAnchor == CharacterMovesetLoopAnchor.START) {
				// Animation time runs faster or slower by the loop scale, and the clip's travel is
				// divided by it so the distance covered stays the same.
				scaledTarget = target * _loopScale;
				outPos = outPos + _moveset.loop.UpdateAnimation(anim, scaledTarget, weight) / _loopScale;
				outPos.z = _moveset.loop.GetDepth(scaledTarget);
			} else {
				// With an END anchor the animation time is counted back from the loop's end, so a
				// partial cycle plays first and the loop ends on a whole cycle. loopDist already counts
				// scaled time, and the clip's travel is divided by the scale as for a START anchor.
				float loopDist = ((_loopLength - target) * _loopScale) / _moveset.loop.length;
				float loopTrunc = Mathf.Floor(loopDist);
				scaledTarget = _moveset.loop.length - ((loopDist - loopTrunc) * _moveset.loop.length);
				Vector3 loopOffset = _loopPosition - _moveset.loop.PositionAtDistance(loopTrunc * _moveset.loop.distance) / _loopScale;
				loopOffset = loopOffset - (_moveset.loop.endPosition - _moveset.loop.UpdateAnimation(anim, scaledTarget, weight)) / _loopScale;
				outPos = outPos + loopOffset;
				outPos.z = _moveset.loop.GetDepth(scaledTarget);
			}
			// The event window is measured in scaled time to match scaledTarget.
			if (_moveset.loop.CheckEvent(Mathf.Max(scaledTarget - (deltaTime * _loopScale), 0), scaledTarget)) eventCallback();
			return outPos;
		}
		animWeight = 1.0f;
		if (_loopLength > 0) {
			// Exits fade in from the loop over exitsBlendDuration once loop time is used up.
			animWeight = Mathf.Clamp((target - _loopLength) / _moveset.exitsBlendDuration, 0f, 1f);
			_moveset.loop.SetFrameWeight(anim, target, (1f - animWeight) * weight);
        }
        target -= _loopLength;
		outPos = outPos + _loopPosition;
		// Exits are placed backwards from endPosition, so the move finishes exactly on the end
		// point; the loop-based position above is overwritten.
		outPos = endPosition;
		float eTarget = _exitsLength - target;
		for (int i = _moveset.exits.Length - 1; i >= 0; i--) {
			if (_moveset.exits[i].length > eTarget) {
				float scaledTarget = _moveset.exits[i].length - eTarget;
				// For falls, exits only animate; the position stays at the start and the drop
				// comes from UpdateFallPosition.
				if (distance < 0) {
					_moveset.exits[i].UpdateAnimation(anim, scaledTarget, animWeight * weight);
					outPos = startPosition;
					outPos.z = _moveset.exits[i].GetDepth(_moveset.exits[i].length - eTarget);
					if (_moveset.exits[i].CheckEvent(Mathf.Max(scaledTarget - deltaTime, 0), scaledTarget)) eventCallback();
					return outPos;
				}
				Vector3 offset = _moveset.exits[i].UpdateAnimation(anim, scaledTarget, animWeight * weight) - _moveset.exits[i].endPosition;
				outPos = outPos + offset;
				outPos.z = _moveset.exits[i].GetDepth(_moveset.exits[i].length - eTarget);
				if (_moveset.exits[i].CheckEvent(Mathf.Max(scaledTarget - deltaTime, 0), scaledTarget)) eventCallback();
				return outPos;
			} else {
				// Each exit still ahead in time has its travel removed from the end position.
				outPos -= _moveset.exits[i].endPosition;
				eTarget -= _moveset.exits[i].length;
			}
		}
		if (distance < 0) return startPosition;
		return endPosition;
    }

    protected Vector3 UpdateFallPosition(float time)
    {
        float fallTime = GetFallLength(time);
		return new Vector3(0, 0.5f * Physics.gravity.y * fallTime * fallTime, 0);
    }

    /// <summary>
    /// Fall time elapsed at a given time: the starting fall plus the intros' fall and then the
    /// loop's. Once in the exits, it is measured back from the move's total fallLength, so a fall
    /// ends on that value.
    /// </summary>
    protected float GetFallLength(float time)
    {
        float outLength = startingFallLength;
		float target = Mathf.Min(time, _introsLength);
		float eTarget = target;
		for (int i = 0; i < _moveset.intros.Length; i++) {
			if (eTarget < _moveset.intros[i].length) {
				outLength += _moveset.intros[i].FallLengthAtTime(eTarget);
				break;
			} else {
				eTarget -= _moveset.intros[i].length;
				outLength += _moveset.intros[i].fallLength;
			}
		}
		eTarget = time - target;
		if (eTarget <= 0) return outLength;
		float loopTime = Mathf.Min(eTarget, _loopLength);
		outLength += _moveset.loop.FallLengthAtTime(loopTime);
		eTarget -= loopTime;
		if (eTarget <= 0) return outLength;
		outLength = fallLength;
		float rTarget = length - time;
		for (int i = _moveset.exits.Length - 1; i >= 0; i--) {
			if (_moveset.exits[i].length > rTarget) {
				return outLength - (_moveset.exits[i].fallLength - _moveset.exits[i].FallLengthAtTime(_moveset.exits[i].length - rTarget));
			} else {
				rTarget -= _moveset.exits[i].length;
				outLength -= _moveset.exits[i].fallLength;
			}
		}
		return outLength;
	}
}
