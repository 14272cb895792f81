using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J35_TutorialTextTests : GameTest
{
	[Fact]
	public void J35_ShowsTheGivenInstructionsWithItsElements()
	{
		UITutorialText tutorial = Ui.Make<UITutorialText>();
		tutorial.stagger = 0.2f;
		tutorial.instructionsText = Ui.Make<Text>(tutorial);
		TweenVisible box = Ui.Make<TweenVisible>(tutorial);
		TweenVisible arrow = Ui.Make<TweenVisible>(tutorial);
		Ui.Live(tutorial);
		int hidden = 0;

		tutorial.Show("Tap to shoot");
		Assert.Equal("Tap to shoot", tutorial.instructionsText.text);
		Assert.True(tutorial.visible && box.visible && arrow.visible);
		Ui.Step(9);
		Assert.Equal(Vector3.one, box.transform.localScale);
		// The second element starts stagger seconds after the first.
		Assert.NotEqual(Vector3.one, arrow.transform.localScale);

		tutorial.Hide(() => hidden++);
		Assert.False(tutorial.visible || box.visible || arrow.visible);
		Ui.Step(20);
		Assert.Equal(Vector3.zero, arrow.transform.localScale);
		Assert.Equal(1, hidden);
	}

	[Fact]
	public void PanelCallbackRunsOnceAtTheTweenEndAlsoWhilePaused()
	{
		TweenVisible panel = Ui.Panel();
		Assert.False(panel.visible);
		Assert.Equal(Vector3.zero, panel.transform.localScale);
		Time.timeScale = 0f;
		int shown = 0, hidden = 0;

		panel.Show(() => shown++);
		Assert.True(panel.visible);
		Assert.Equal(0, shown);
		Ui.Step();
		Assert.Equal(Vector3.one, panel.transform.localScale);
		Assert.Equal(1, shown);

		// A second hide keeps the running one, its callback taking the pending one's place unless
		// it has none; a show replaces the hide and drops its callback.
		panel.Hide(() => hidden += 10);
		panel.Hide(() => hidden++);
		panel.Hide();
		Ui.Step();
		Assert.Equal(1, hidden);
		panel.Hide(() => hidden++);
		panel.Show();
		Ui.Step();
		Assert.Equal(1, hidden);

		// Setting visible snaps and drops the pending callback.
		panel.Hide(() => hidden++);
		panel.visible = true;
		Assert.Equal(Vector3.one, panel.transform.localScale);
		Ui.Step();
		Assert.Equal(1, hidden);
		Assert.True(panel.visible);
	}
}
