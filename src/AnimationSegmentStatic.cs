/*
 * Plays one named clip from an Animation in place. The segment reports no travel and no fall, and
 * it returns a fixed depth. Each call only sets the clip state's enabled flag, time and weight.
 * The length comes from SampleData, which reads the clip and stores its length in the serialized
 * _length. Until SampleData has run, the length is 0 and UpdateAnimation leaves the state
 * untouched. Times are wrapped into the clip length before they are written, and
 * FinishUpdateAnimation disables the state again.
 */
using UnityEngine;

public class AnimationSegmentStatic : AnimationSegment
{
    public string animationName;
    public float depth;

	[SerializeField, HideInInspector]
    protected float _length;
	public override float length { get { return _length; } }
	public override float fallLength { get { return 0f; } }
	public override float distance { get { return 0f; } }
	public override Vector3 endPosition { get { return Vector3.zero; } }

    public override Vector3 UpdateAnimation(Animation anim, float time, float weight)
    {
		// With a zero length the wrap loop below would never end and the division would divide by
		// zero, so nothing is played.
		if(_length == 0f)
        {
            return Vector3.zero;
        }

        AnimationState state = anim[animationName];

        // Wraps time into the range 0 to length. With length 2, a time of -0.5 becomes 1.5, and a
        // time of 5 gives cycles 2 and normalizedTime 1.
        while(time < 0f)
        {
            time += _length;
        }

        int cycles = Mathf.FloorToInt(time / _length);
        float normalizedTime = time - cycles * _length;

        state.enabled = true;
        state.time = normalizedTime;
        state.weight = weight;

        return Vector3.zero;
    }

    public override void SetFirstFrameWeight(Animation anim, float weight)
    {
        SetFrameWeight(anim, 0f, weight);
    }

    public override void SetLastFrameWeight(Animation anim, float weight)
    {
        SetFrameWeight(anim, _length, weight);
    }

    public override void SetFrameWeight(Animation anim, float time, float weight)
    {
		AnimationState state = anim[animationName];

        while(time < 0f)
        {
            time += _length;
        }

        int cycles = Mathf.FloorToInt(time / _length);
        float normalizedTime = time - cycles * _length;

        state.enabled = true;
        state.time = normalizedTime;
        state.weight = weight;
    }

    public override void FinishUpdateAnimation(Animation anim)
    {
		anim[animationName].enabled = false;
    }

    public override float GetTimeToDistance(float d)
    {
		return 0f;
    }

    public override Vector3 PositionAtDistance(float d)
    {
        return Vector3.zero;
    }

    public override float FallLengthAtTime(float time)
    {
		return 0f;
    }

    public override float GetDepth(float time)
    {
        return depth;
    }

    public override bool CheckEvent(float previousTime, float currentTime)
    {
        return false;
    }

    public override void SampleData(Animation anim, Transform leftFoot, Transform rightFoot, float increment)
    {
        AnimationClip clip = anim.GetClip(animationName);
        if(clip == null)
        {
            Debug.LogWarning("no clip attached: " + animationName);
            return;
        }

        _length = clip.length;
    }
}
