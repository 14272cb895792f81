using UnityEngine;

/// <summary>
/// Plays a named clip as AnimationSegmentStatic does, and moves the character: over each cycle it
/// travels evenly to endPosition, falls for fallLength seconds from the fall start on, and fires the
/// clip's event once. What the clip travels, falls and fires is sampled into the asset by SampleData.
/// </summary>
public class AnimationSegmentDynamic : AnimationSegmentStatic
{
	[SerializeField, HideInInspector]
    protected float _distance;
	[SerializeField, HideInInspector]
    protected Vector3 _endPosition;
	[SerializeField, HideInInspector]
    protected float _fallStart;
	[SerializeField, HideInInspector]
    protected float _fallLength;
	[SerializeField, HideInInspector]
    protected float _eventTime = -1f;
	public override float fallLength { get { return _fallLength; } }
	public override float distance { get { return _distance; } }
	public override Vector3 endPosition { get { return _endPosition; } }

    public override Vector3 UpdateAnimation(Animation anim, float time, float weight)
    {
		// The clip plays as a static segment's does, and not at all until SampleData has set the
		// length.
		base.UpdateAnimation(anim, time, weight);
		if(_length == 0f)
        {
            return Vector3.zero;
        }

        // Times past the end count whole cycles on, so 1.25 with a length of 0.5 is two and a half
        // times endPosition.
        return _endPosition * (time / _length);
    }

    public override float GetTimeToDistance(float d)
    {
		if(_distance == 0f)
        {
            return 0f;
        }

        return d / _distance * _length;
    }

    public override Vector3 PositionAtDistance(float d)
    {
		if(_distance == 0f)
        {
            return Vector3.zero;
        }

        return _endPosition * (d / _distance);
    }

    public override float FallLengthAtTime(float time)
    {
		if(_length == 0f)
        {
            return 0f;
        }

        // Each whole cycle adds its full fall, e.g. 1.25 with a length of 0.5 falling all the way
        // gives 1.25.
        int cycles = Mathf.FloorToInt(time / _length);
        float normalizedTime = time - cycles * _length;
        return cycles * _fallLength + Mathf.Clamp(normalizedTime - _fallStart, 0f, _fallLength);
    }

    public override bool CheckEvent(float previousTime, float currentTime)
    {
		if(_eventTime < 0f || _length == 0f)
        {
            return false;
        }

        // The event comes once a cycle, so it falls in the window when the window holds the start
        // of a new cycle counted from the event time.
        return Mathf.Floor((currentTime - _eventTime) / _length) > Mathf.Floor((previousTime - _eventTime) / _length);
    }

    public override void SampleData(Animation anim, Transform leftFoot, Transform rightFoot, float increment)
    {
        // The length comes from the clip as for a static segment; a missing clip leaves the old data.
        base.SampleData(anim, leftFoot, rightFoot, increment);
        AnimationClip clip = anim.GetClip(animationName);
        if(clip == null)
        {
            return;
        }

        _eventTime = clip.events.Length > 0 ? clip.events[0].time : -1f;

        // The clip plays in place at the character's feet: the lower foot stands on the ground, so
        // the character travels as far as that foot is pushed back, and while both feet are off the
        // ground it falls.
        AnimationState state = anim[animationName];
        state.enabled = true;
        state.weight = 1f;
        Transform character = anim.transform;
        Vector3 travel = Vector3.zero;
        Vector3 lastFoot = Vector3.zero;
        Transform lastGrounded = null;
        float fallStart = -1f;
        float fallEnd = 0f;
        for(float time = 0f; time <= _length; time += increment)
        {
            state.time = time;
            anim.Sample();
            Vector3 left = character.InverseTransformPoint(leftFoot.position);
            Vector3 right = character.InverseTransformPoint(rightFoot.position);
            Transform grounded = left.y <= right.y ? leftFoot : rightFoot;
            Vector3 foot = grounded == leftFoot ? left : right;
            // A foot within 5 cm of the ground counts as standing on it.
            if(foot.y > 0.05f)
            {
                if(fallStart < 0f)
                {
                    fallStart = time;
                }
                fallEnd = Mathf.Min(time + increment, _length);
                lastGrounded = null;
                continue;
            }

            if(grounded == lastGrounded)
            {
                travel += lastFoot - foot;
            }
            lastGrounded = grounded;
            lastFoot = foot;
        }
        state.enabled = false;

        _endPosition = travel;
        _distance = travel.magnitude;
        _fallStart = Mathf.Max(fallStart, 0f);
        _fallLength = fallStart < 0f ? 0f : fallEnd - fallStart;
    }
}
