using UnityEngine;

/// <summary>
/// Shakes its object (the camera) by a random offset within an amplitude that fades out over the
/// duration. Shake with no CameraShake in the scene does nothing.
/// </summary>
public class CameraShake : MonoBehaviour
{
	protected static CameraShake _instance;

	protected Vector2 _amplitude;
	protected float _duration;
	protected float _time;
	protected bool _ignoreTimeScale;
	protected Vector3 _offset;

	/// <summary>
	/// A new shake replaces one in progress; ignoreTimeScale keeps it going while paused.
	/// </summary>
	public static void Shake(Vector2 amplitude, float duration, bool ignoreTimeScale)
	{
		if (_instance == null)
		{
			return;
		}
		_instance._amplitude = amplitude;
		_instance._duration = duration;
		_instance._time = 0f;
		_instance._ignoreTimeScale = ignoreTimeScale;
	}

	private void Awake()
	{
		_instance = this;
	}

	private void LateUpdate()
	{
		var offset = Vector3.zero;
		if (_time < _duration)
		{
			_time += _ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			var fade = 1f - Mathf.Clamp01(_time / _duration);
			offset = new Vector3(Random.Range(-_amplitude.x, _amplitude.x), Random.Range(-_amplitude.y, _amplitude.y), 0f) * fade;
		}
		// Only the shake's own offset is replaced, so other effects on the camera add up with it.
		transform.localPosition += offset - _offset;
		_offset = offset;
	}
}
