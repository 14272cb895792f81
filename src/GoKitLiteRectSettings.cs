using System;
using UnityEngine;

/// <summary>
/// The tweened values of a RectTransform; only the properties flagged in use are written.
/// </summary>
[Serializable]
public class GoKitLiteRectSettings
{
	public bool position;
	public Vector2 anchoredPosition;
	public bool scale;
	public Vector3 localScale = Vector3.one;
	public bool rotation;
	public Vector3 localEulerAngles;

	public GoKitLiteRectSettings()
	{
	}

	/// <summary>
	/// Takes the values from rect as it is now and which of them are used from template.
	/// </summary>
	public GoKitLiteRectSettings(GoKitLiteRectSettings template, RectTransform rect)
	{
		position = template.position;
		scale = template.scale;
		rotation = template.rotation;
		anchoredPosition = rect.anchoredPosition;
		localScale = rect.localScale;
		localEulerAngles = rect.localEulerAngles;
	}

	public void SnapTransform(RectTransform rect)
	{
		LerpTransform(rect, this, 1f);
	}

	/// <summary>
	/// Writes the values t of the way from these to target's; t may overshoot 0..1 with the
	/// easing, and angles are interpolated as numbers so whole turns are kept.
	/// </summary>
	public void LerpTransform(RectTransform rect, GoKitLiteRectSettings target, float t)
	{
		if (target.position)
		{
			rect.anchoredPosition = anchoredPosition + (target.anchoredPosition - anchoredPosition) * t;
		}
		if (target.scale)
		{
			rect.localScale = localScale + (target.localScale - localScale) * t;
		}
		if (target.rotation)
		{
			rect.localEulerAngles = localEulerAngles + (target.localEulerAngles - localEulerAngles) * t;
		}
	}
}
