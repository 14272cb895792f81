/*
 * Plays the two-part "last stand" banner. Awake builds default settings from the start settings
 * and each text, then snaps both texts to their start layout and hides them. LastStand stores the
 * callback, shows the framing and starts a chain right away: OnFramed tweens the first text in,
 * and OnLastShown tweens the second in. When that tween completes, DelayedHide waits 0.1 seconds,
 * hides everything and tweens both texts out. The stored callback runs when the second text's exit
 * finishes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UILastStand : MonoBehaviour
{
	public RectTransform lastText;
	public RectTransform standText;

	public GoKitLiteRectSettings lastStartSettings;
	public GoKitLiteRectSettings lastEndSettings;
	public GoKitLiteRectSettings standStartSettings;
	public GoKitLiteRectSettings standEndSettings;

	public SerializedGoKitSettings lastEnterSettings;
	public SerializedGoKitSettings lastExitSettings;
	public SerializedGoKitSettings standEnterSettings;
	public SerializedGoKitSettings standExitSettings;
	
	public TweenVisibleBase framing;
	public TweenVisible description;
	
	protected Action _callback;
	protected GoKitLiteRectSettings _defaultLastSettings;
	protected GoKitLiteRectSettings _defaultStandSettings;

	protected void Awake()
	{
		_defaultLastSettings = new GoKitLiteRectSettings(lastStartSettings, lastText);
		_defaultStandSettings = new GoKitLiteRectSettings(standStartSettings, standText);
		lastStartSettings.SnapTransform(lastText);
		standStartSettings.SnapTransform(standText);
		lastText.gameObject.SetActive(false);
		standText.gameObject.SetActive(false);
	}
	
	public void LastStand(Action callback)
	{
		_callback = callback;
		lastText.gameObject.SetActive(true);
		standText.gameObject.SetActive(true);
		framing.Show();
		// The chain continues at once rather than waiting for the framing to finish showing.
		OnFramed();
	}

	protected void OnFramed()
	{
		SFXManager.PlaySound("last_stand");
		lastEnterSettings.RectTweenTo(lastText, _defaultLastSettings);
		description.Show();
		OnLastShown();
	}

	protected void OnLastShown()
	{
		standEnterSettings.RectTweenTo(standText, _defaultStandSettings, OnStandShown);
	}
	
	protected void OnStandShown()
	{
		StartCoroutine(DelayedHide());
	}

	protected IEnumerator DelayedHide()
	{
		yield return new WaitForSeconds(0.1f);
		// The callback is taken and cleared before the exit tweens start, so only the final tween
		// holds it and a new LastStand call can store its own.
		var cb = _callback;
		_callback = null;
		description.Hide();
		framing.Hide();
		lastExitSettings.RectTweenTo(lastText, lastEndSettings);
		standExitSettings.RectTweenTo(standText, standEndSettings, cb);
	}
}
