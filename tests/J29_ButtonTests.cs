/*
 * Steps pointer input through InputManager to check how buttons react to press, release and
 * disabling. A button that is released on itself sends its message to a target, here the sound
 * toggle. Highlights pulse unless held or switched off, and sound and camera effects do nothing
 * until their sounds or components exist.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J29_ButtonTests : GameTest
{
	[Fact]
	public void J29_PointerPressScalesTheButtonAndReleaseSendsItsMessage()
	{
		Ui.Live(Ui.Make<InputManager>());
		UISoundButton sound = Ui.Make<UISoundButton>();
		sound.buttonText = Ui.Make<Text>(sound);
		UIButtonIcon button = Ui.Make<UIButtonIcon>();
		button.enabledIcon = Ui.Go(button);
		button.disabledIcon = Ui.Go(button);
		// On release, the icon button sends "Click" to the sound button, which toggles sound.
		button.target = Ui.Live(sound).gameObject;
		button.message = "Click";
		RectTransform rect = (RectTransform)button.transform;
		rect.sizeDelta = new Vector2(100, 50);
		// The rect is 100 by 50 around (200, 100), about x 150 to 250 and y 75 to 125 with the
		// default centre pivot, so (240, 110) is on it and (400, 110) is off it.
		rect.position = new Vector3(200, 100, 0);
		Ui.Live(button);
		Ui.Step(1);
		Assert.Equal(1f, AudioListener.volume);

		EngineHost.SetPointer(new Vector2(240, 110), true);
		Ui.Step(3);
		// A held press scales the button up to 1.25.
		Assert.Equal(1.25f, rect.localScale.x, 3);
		EngineHost.SetPointer(new Vector2(240, 110), false);
		Ui.Step(3);
		Assert.Equal(1f, rect.localScale.x, 3);
		Assert.Equal(0f, AudioListener.volume);
		// The click muted sound: volume 0, stored under soundKey as 0.
		Assert.Equal(0, PlayerPrefs.GetInt(UISoundButton.soundKey, 1));

		// Released off the button: no click. Disabled: no press either, and the icons swap.
		EngineHost.SetPointer(new Vector2(240, 110), true);
		Ui.Step(1);
		EngineHost.SetPointer(new Vector2(400, 110), false);
		Ui.Step(3);
		// Turning the button off swaps it to the disabled icon.
		button.buttonEnabled = false;
		Assert.True(button.disabledIcon.activeSelf && !button.enabledIcon.activeSelf);
		EngineHost.SetPointer(new Vector2(240, 110), true);
		Ui.Step(3);
		Assert.Equal(1f, rect.localScale.x, 3);
		EngineHost.SetPointer(new Vector2(240, 110), false);
		Ui.Step(1);
		// Volume stays 0: the off-button release sent nothing, and the disabled button neither
		// scaled nor clicked.
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void HighlightPulsesUnlessHeldOrOff()
	{
		UIButtonHighlight highlight = Ui.Make<UIButtonHighlight>();
		highlight.highlightColor = Color.red;
		Image image = highlight.GetComponent<Image>();
		Ui.Live(highlight);
		highlight.highlighted = true;
		Ui.Step(4);
		Assert.NotEqual(Color.white, image.color);
		// A held pointer stops the pulse and shows white; a click resumes it.
		highlight.OnPointerDown(null);
		Ui.Step(1);
		Assert.Equal(Color.white, image.color);
		highlight.OnPointerClick(null);
		Ui.Step(4);
		Assert.NotEqual(Color.white, image.color);
		highlight.GetComponent<Button>().interactable = false;
		highlight.highlighted = false;
		Ui.Step(1);
		// One step after the highlight is turned off, the colour is still not back to white.
		Assert.NotEqual(Color.white, image.color);
	}

	[Fact]
	public void SoundsPlayByLoadedNameAndEffectsNeedTheirComponent()
	{
		// With no camera effect components in the scene, these static calls must do nothing.
		CameraShake.Shake(Vector2.one, 1f, false);
		CameraSpring.AddForce(Vector3.right);
		CameraScreenFlash.Flash(1f);
		const string name = "player_slide_long";
		SoundReference none = SFXManager.PlaySound(name, true, 0f, 1f, 0f, false, 1f);
		none.Stop();
		// Playing a name no collection has loaded creates no AudioSource, yet Stop on the returned
		// reference still works.
		Assert.Empty(Object.FindObjectsOfType<AudioSource>());

		SoundCollection sounds = Resources.Load<SoundCollection>("Sounds/Player");
		sounds.LoadToManager();
		SoundReference loop = SFXManager.PlaySound(name, true, 0f, 1f, 0f, false, 1f);
		SFXManager.PlaySound(name);
		AudioSource[] sources = Object.FindObjectsOfType<AudioSource>();
		Assert.Equal(2, sources.Length);
		Assert.True(sources[0].loop && sources[0].isPlaying);
		loop.Stop();
		Assert.False(sources[0].isPlaying);
		SFXManager.PlaySound(name);
		// After the loop is stopped, a new play reuses a free source instead of adding a third.
		Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Length);
		sounds.UnloadFromManager();
		SFXManager.PlaySound(name);
		// Once the collection is unloaded, the name plays nothing new.
		Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Length);

		CameraShake shake = Ui.Live(Ui.Make<CameraShake>());
		CameraShake.Shake(new Vector2(2, 2), 0.3f, false);
		Ui.Step(1);
		Assert.NotEqual(Vector3.zero, shake.transform.localPosition);
		Ui.Step(10);
		// The shake moves the camera for about its 0.3 seconds and then settles back to rest.
		Assert.True(shake.transform.localPosition.magnitude < 1e-4f);
	}
}
