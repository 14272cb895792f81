using UnityEngine;

/// <summary>
/// Kicks its object (the camera) along a force, then pulls it back on a damped spring. AddForce
/// with no CameraSpring in the scene does nothing.
/// </summary>
public class CameraSpring : MonoBehaviour
{
	protected static CameraSpring _instance;

	public float strength = 1f;
	public float stiffness = 100f;
	public float damping = 10f;

	protected Vector3 _offset;
	protected Vector3 _velocity;

	public static void AddForce(Vector3 force)
	{
		if (_instance == null)
		{
			return;
		}
		_instance._velocity += force * _instance.strength;
	}

	private void Awake()
	{
		_instance = this;
	}

	private void LateUpdate()
	{
		var dt = Time.deltaTime;
		_velocity += (-stiffness * _offset - damping * _velocity) * dt;
		var offset = _offset + _velocity * dt;
		// Only the spring's own offset is replaced, so other effects on the camera add up with it.
		transform.localPosition += offset - _offset;
		_offset = offset;
	}
}
