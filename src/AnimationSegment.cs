using UnityEngine;

/// <summary>
/// One piece of a character move (intro, loop or exit): plays its clip at a time and weight and
/// tells how far the character travels and falls over it. Positions are offsets from the segment
/// start; fall lengths are seconds of free fall.
/// </summary>
public abstract class AnimationSegment : ScriptableObject
{
    public abstract float length { get; }
    public abstract float fallLength { get; }
    public abstract float distance { get; }
    public abstract Vector3 endPosition { get; }

    public abstract Vector3 UpdateAnimation(Animation anim, float time, float weight);
    public abstract void SetFirstFrameWeight(Animation anim, float weight);
    public abstract void SetLastFrameWeight(Animation anim, float weight);
    public abstract void SetFrameWeight(Animation anim, float time, float weight);
    public abstract void FinishUpdateAnimation(Animation anim);
    public abstract float GetTimeToDistance(float d);
    public abstract Vector3 PositionAtDistance(float d);
    public abstract float FallLengthAtTime(float time);
    public abstract float GetDepth(float time);
    /// <summary>
    /// True when an animation event falls after previousTime and up to currentTime.
    /// </summary>
    public abstract bool CheckEvent(float previousTime, float currentTime);
    public abstract void SampleData(Animation anim, Transform leftFoot, Transform rightFoot, float increment);

    /// <summary>
    /// Caches what the segment needs from its clip, so nothing has to be read from it at run time.
    /// </summary>
    public void Sample(Animation anim, Transform leftFoot, Transform rightFoot, float increment)
    {
        SampleData(anim, leftFoot, rightFoot, increment);
    }
}
