using UnityEngine;

/// <summary>
/// Catches fire the first time a flame touches it: a box flame of the given size burns on it for
/// duration seconds, or for as long as it exists when duration is negative.
/// </summary>
public class FireActivationNode : MonoBehaviour
{
	public Vector3 size = Vector3.one;
	public float duration = -1f;

	protected bool _activated;

	public void Activate ()
	{
		if (_activated)
			return;

		_activated = true;
		Flame.CreateBoxFlame (transform, Vector3.zero, size, duration);
	}
}
