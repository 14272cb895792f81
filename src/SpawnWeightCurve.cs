using UnityEngine;

/// <summary>
/// A spawn weight that runs from start at the first segment to end at the last, plus goals times
/// goalsWeight, kept within 0..1.
/// </summary>
[System.Serializable]
public class SpawnWeightCurve
{
	public float start;
	public float end;
	public float goalsWeight;

	public float GetWeight(float goals, float goalDistance)
	{
		return Mathf.Clamp01(Mathf.Lerp(start, end, goalDistance) + goals * goalsWeight);
	}
}
