/*
 * One star icon that switches between its inactive and active icons. Turning it on plays an unlock
 * effect that scales up and rotates, then shrinks and hides; turning it off only swaps the icons.
 */
using UnityEngine;

public class UIStar : MonoBehaviour
{
	public GameObject inactiveIcon;
	public GameObject activeIcon;
	public Transform unlockEffect;

	protected bool _activated;

	public bool activated
	{
		get { return _activated; }
		set
		{
			// Repeated sets are ignored, so the effect plays only on a change from off to on.
			if(_activated == value) return;

			_activated = value;

			inactiveIcon.SetActive(!_activated);
			activeIcon.SetActive(_activated);

			if(_activated)
			{
				unlockEffect.gameObject.SetActive(true);
				// Starts from zero scale so that the effect pops in from nothing.
				unlockEffect.localScale = Vector3.zero;
				GoKitLite.instance.scaleTo(unlockEffect, 0.5f, Vector3.one, 0f, GoKitLiteEasing.Back.EaseOut)
					.setCompletionHandler(OnUnlockEffectShown);
				GoKitLite.instance.rotationTo(unlockEffect, 0.7f, new Vector3(0f, 0f, 180f), 0f, GoKitLiteEasing.Quadratic.EaseInOut, true);
			}
		}
	}

	private void Awake()
	{
		inactiveIcon.SetActive(true);
		activeIcon.SetActive(false);
		unlockEffect.gameObject.SetActive(false);
	}

	protected void OnUnlockEffectShown()
	{
		GoKitLite.instance.scaleTo(unlockEffect, 0.2f, Vector3.zero, 0f, GoKitLiteEasing.Quadratic.EaseIn)
			.setCompletionHandler(OnUnlockEffectHidden);
	}

	protected void OnUnlockEffectHidden()
	{
		unlockEffect.gameObject.SetActive(false);
	}
}
