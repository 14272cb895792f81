/*
 * Turns a list of path points into one CharacterMove per consecutive pair, picking the moveset
 * from the start and end point types. A coroutine then advances move time each frame and samples
 * the legacy Animation by hand. The coroutine also blends Idle in at both ends, raycasts ahead for
 * zombies, scrubs a punch animation to land on each one and kills it when reached.
 * _currentMoveTime is shared between Move and DoMove, so a reverse move runs back from where the
 * last move stopped.
 */
using System;
using System.Collections;
using UnityEngine;

public class CharacterMover : MonoBehaviour
{
	public Character character;
	public Animation anim;
    public Transform leftFoot;
    public Transform rightFoot;
    public Transform punchMixingTransform;
    public CharacterMoveset runStartToLadder;
    public CharacterMoveset runStartToSlide;
    public CharacterMoveset runStartToFall;
    public CharacterMoveset runStartToStop;
    public CharacterMoveset runToLadder;
    public CharacterMoveset runToSlide;
    public CharacterMoveset runToFall;
    public CharacterMoveset runToStop;
    public CharacterMoveset climbLadder;
    public CharacterMoveset poleSlide;
    public CharacterMoveset fall;
    protected Transform _transform;
    protected float _currentMoveTime;

    public PlayerPointType currentPointType { get; protected set; }

	private void Start()
    {
		_transform = transform;
		anim["Falcon Punch"].AddMixingTransform(punchMixingTransform);
		// The Animation component stays off outside moves; DoMove enables it and calls Sample
		// itself.
		anim.enabled = false;
		_TEMP_IL2CPPAnimationFix.AddAnimation(anim);
	}

	private void OnDestroy() {
		StopAllCoroutines();
	}

	public float Move(SelectedPlayerPathMovePoint[] movePoints, Action callback, Action eventCallback, bool reverse = false)
    {
		// A new move replaces any running one.
		StopAllCoroutines();
		anim.enabled = true;
		CharacterMove[] moves = new CharacterMove[movePoints.Length - 1];
		for (int i = 0; i < moves.Length; i++) {
			PlayerPointType startType = movePoints[i].type;
			PlayerPointType endType = movePoints[i + 1].type;
			// Points are shifted down by 1 unit; the final target in DoMove gets the same shift.
			Vector3 start = movePoints[i].position + new Vector3(0, -1f, 0);
			Vector3 end = movePoints[i + 1].position + new Vector3(0, -1f, 0);
			Vector3 diff = end - start;
			if (startType == PlayerPointType.RUN) {
				switch (endType) {
					case PlayerPointType.CLIMB: {
						moves[i] = runToLadder.GetMove(start, end, diff.x, 0f, startType);
						break;
                    }
					case PlayerPointType.SLIDE: {
						moves[i] = runToSlide.GetMove(start, end, diff.x, 0, startType);
						break;
                    }
					case PlayerPointType.FALL: {
						moves[i] = runToFall.GetMove(start, end, diff.x, 0, startType);
						break;
                    }
					case PlayerPointType.STOP: {
						moves[i] = runToStop.GetMove(start, end, diff.x, 0, startType);
						break;
                    }
				}
			} else if (startType == PlayerPointType.CLIMB) {
				// Climb, slide and fall moves measure the y difference, while run moves use the x
				// difference.
				moves[i] = climbLadder.GetMove(start, end, diff.y, 0, startType);
			} else {
				float fallLength = 0;
				// A fall or slide continues the previous move's fall so its speed carries over.
				if (i > 0) fallLength = moves[i - 1].GetTotalFallLength();
				if (startType == PlayerPointType.SLIDE) {
					moves[i] = poleSlide.GetMove(start, end, diff.y, fallLength, startType);
				} else if (startType == PlayerPointType.FALL) {
					moves[i] = fall.GetMove(start, end, diff.y, fallLength, startType);
                }
			}
		}
		float moveTime = 0f;
		for (int i = 0; i < moves.Length; i++) moveTime += moves[i].length;
		float speed = 1.5f;
		StartCoroutine(DoMove(moves, moveTime, speed, movePoints[movePoints.Length - 1].position + new Vector3(0, -1f, 0), callback, eventCallback, reverse));
		// The result is a duration in seconds. For example, 3 units of move time at speed 1.5
		// gives 2 s. A reverse move covers only the time already travelled.
		return (reverse ? _currentMoveTime : moveTime) / speed;
	}

    protected IEnumerator DoMove(CharacterMove[] moves, float moveTime, float speed, Vector3 targetPosition, Action callback, Action eventCallback, bool reverse)
    {
		// A non-null yield resumes on the next frame, so movement begins one frame later.
		yield return 2;
		float startEdge = 0.1f;
		float endEdge = 0.15f;
		AnimationState punchAnimation_01 = anim["Falcon Punch"];
		AnimationState punchAnimation_02 = anim["Uppercut"];
        AnimationState punchAnimation = punchAnimation_02;
        Zombie nextZombie = null;
		float nextZombieTime = float.MaxValue;
		float punchFinishTime = float.MaxValue;
		bool zombieCheckFinished = false;
		float t = reverse ? _currentMoveTime : 0;
		int lastMoveIndex = -1;
		while (t <= moveTime && t >= 0)
        {
			if (Time.timeScale < 0.05f) yield return 0;
			if ((anim == null) || (punchAnimation_01 == null) || (punchAnimation_02 == null)) yield break;
			float multiplier = speed;
			// Speed ramps from 0.8x to full over the first 0.2 of move time. At t = 0.1, the
			// multiplier is 0.9 × 1.5 = 1.35.
			if (t < 0.2f) {
				multiplier *= Mathf.Lerp(0.8f, 1f, t / 0.2f);
			}
			float deltaTime = Time.deltaTime * multiplier;
			t += (reverse ? -deltaTime : deltaTime);
			_currentMoveTime = t;
			float animWeight = 1;
			// Move animations fade in over the first 0.1 and out over the last 0.15 of move time,
			// with Idle taking the remaining weight.
			if (t < startEdge) {
				animWeight = t / startEdge;
			}
			if (t > moveTime - endEdge) {
				animWeight = (moveTime - t) / endEdge;
			}
			if (animWeight < 1) {
				anim["Idle"].enabled = true;
				anim["Idle"].weight = 1f - animWeight;
			}
			float localTime = t;
			for (int i = 0; i < moves.Length; i++) {
				if (moves[i].length > localTime) {
					float w = 1;
					if (i > 0) {
						// The previous move's last frame blends out over the first 0.1 of the new
						// move.
						w = Mathf.Clamp(localTime / 0.1f, 0, 1);
						moves[i - 1].SetLastFrameWeight(anim, 1f - w);
                    }
                    currentPointType = moves[i].pointType;
					if (lastMoveIndex != i) {
						if (currentPointType == PlayerPointType.RUN) {
							zombieCheckFinished = false;
						} else if (currentPointType == PlayerPointType.SLIDE) {
							if (moves[i].length > 1f) {
								character.playerSounds.PlaySound("player_slide_long", false);
							} else {
								character.playerSounds.PlaySound("player_slide_short", false);
							}
						}
						lastMoveIndex = i;
					}
					if ((nextZombie == null) && (!zombieCheckFinished) && (!reverse)) {
						RaycastHit hit;
						// Looks along +x, 2 units above the move start, across the move's distance
						// on layers 8 and 22. The contact time is taken 2 units short of the hit,
						// and punches alternate between the two clips.
						if (Physics.Raycast(moves[i].startPosition + new Vector3(0, 2, 0), Vector3.right, out hit, moves[i].distance, 1 << 22 | 1 << 8)) {
							nextZombie = hit.collider.GetComponent<ZombieCollision>().zombie;
							nextZombieTime = moves[i].TimeToDistance(hit.distance - 2);
							if (punchAnimation == punchAnimation_02) punchAnimation = punchAnimation_01;
							else punchAnimation = punchAnimation_02;
                            // The punch ends half a clip length after contact.
                            punchFinishTime = nextZombieTime + (punchAnimation.length * 0.5f);
						} else {
							nextZombieTime = float.MaxValue;
							zombieCheckFinished = true;
						}
					}
					float timeToZombie = punchFinishTime - localTime;
					if (timeToZombie < punchAnimation.length) {
						punchAnimation.enabled = true;
						// The punch is scrubbed so its end lands on punchFinishTime. For example,
						// with clip length 1 and 0.4 left, its time is 0.6.
						punchAnimation.time = punchAnimation.length - Mathf.Max(timeToZombie, 0);
						punchAnimation.weight = 1f;
						punchAnimation.blendMode = AnimationBlendMode.Blend;
						punchAnimation.layer = 1;
						if (timeToZombie < 0) punchFinishTime = float.MaxValue;
					}
					// The zombie is killed once move time passes the contact time.
					if (nextZombieTime - localTime < 0) {
						nextZombie.Kill(_transform.position, Vector3.right * 10);
						nextZombie = null;
					}
					_transform.position = moves[i].Update(anim, localTime, deltaTime, w * animWeight, eventCallback);
                    break;
                } else {
                    localTime -= moves[i].length;
                }
			}
			// Sampling applies all enabled states at once; the segments, Idle and the punch are
			// then reset so each frame starts clean.
			anim.Sample();
			for (int i = 0; i < moves.Length; i++) moves[i].EndUpdate(anim);
			if (animWeight < 1) {
				anim["Idle"].enabled = false;
			}
			punchAnimation.enabled = false;
			yield return 0;
		}
		// Snaps to the exact end point, or to the first start when reversing, in case the last
		// frame stopped short.
		_transform.position = reverse ? moves[0].startPosition : targetPosition;
		anim.enabled = false;
		_currentMoveTime = moveTime;
		if (callback != null) callback();
	}
}
