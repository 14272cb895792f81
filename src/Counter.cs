using UnityEngine;

/// <summary>
/// Value that counts smoothly toward a target, closing the gap over about rate seconds of real time.
/// </summary>
public class Counter
{
	public float count { get; set; }
	public float target { get; set; }

	protected float _rate;

	public Counter(float rate)
	{
		_rate = rate;
	}

	/// <summary>
	/// Returns true on frames where count changed.
	/// </summary>
	public bool Update()
	{
		if (count == target)
			return false;

		// Closes deltaTime / rate of what is left each frame, and snaps once under one unit remains.
		count = Mathf.Lerp(count, target, Time.unscaledDeltaTime / _rate);
		if (Mathf.Abs(target - count) < 1f)
			count = target;

		return true;
	}
}
