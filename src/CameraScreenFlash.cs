using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its full-screen image for a moment, in real time. Flash with no CameraScreenFlash in the
/// scene does nothing.
/// </summary>
[RequireComponent(typeof(Image))]
public class CameraScreenFlash : MonoBehaviour
{
	protected static CameraScreenFlash _instance;

	protected Image _image;
	protected float _remaining;

	public static void Flash(float duration)
	{
		if (_instance == null)
		{
			return;
		}
		_instance._remaining = duration;
		_instance._image.enabled = true;
	}

	private void Awake()
	{
		_instance = this;
		_image = GetComponent<Image>();
		_image.enabled = false;
	}

	private void Update()
	{
		if (!_image.enabled)
		{
			return;
		}
		_remaining -= Time.unscaledDeltaTime;
		if (_remaining <= 0f)
		{
			_image.enabled = false;
		}
	}
}
