/*
 * Sync indicator that pulses one symbol's scale and spins another. It uses real time, so it keeps
 * moving when the time scale is zero, and it hides itself 10 seconds after each Show.
 */
using UnityEngine;

public class UISyncIcon : TweenVisible
{
	public float pulseRate = 1f;
	public float rotationRate = 1f;
	public Vector3 minSyncScale = Vector3.one;
	public Vector3 maxSyncScale = Vector3.one;

	public Transform syncSymbol;
	public Transform syncRotationSymbol;

	protected float _hideTime;

	private void Update()
	{
		if(Time.realtimeSinceStartup > _hideTime && _visible)
		{
			Hide();
		}

		// A cheap little ease-like function
		float t = Time.realtimeSinceStartup * pulseRate;
		t -= Mathf.Floor(t);
		// Folds the 0–1 phase into a triangle wave, then the next step eases it in and out
		// quadratically; for example, phase 0.125 becomes 0.25 and then 0.125.
		if(t < 0.5f) t *= 2f;
		else t = 1f - (t - 0.5f) * 2f;

		if(t < 0.5f)
		{
			t *= 2f;
			t *= t;
			t *= 0.5f;
		}
		else
		{
			t = 1f - t;
			t *= 2f;
			t *= t;
			t *= 0.5f;
			t = 1f - t;
		}

		syncSymbol.localScale = Vector3.Lerp(minSyncScale, maxSyncScale, t);

		t = Time.realtimeSinceStartup * rotationRate;
		t -= Mathf.Floor(t);

		syncRotationSymbol.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(360f, 0f, t));
	}

	public override void Show(System.Action callback = null, float additionalDelay = 0f)
	{
		base.Show(callback, additionalDelay);
		_hideTime = Time.realtimeSinceStartup + 10f;
	}
}
