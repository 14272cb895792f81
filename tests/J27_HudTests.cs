/*
 * Drives UIStarDisplay through simulated frames to check that its bar fills over time toward the
 * summed goal counts. Each star lights as the bar passes its third. Star builds a star with the
 * icon and effect children the display switches.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J27_HudTests : GameTest
{
	/// <summary>
	/// A bare IGoal whose count the test sets by hand; UpdatePoints adds up the counts of all goals
	/// passed in.
	/// </summary>
	class Goal : IGoal
	{
		public int count { get; set; }
		public Sprite largeSprite { get; set; }
	}

	internal static UIStar Star(Component parent)
	{
		UIStar star = Ui.Make<UIStar>(parent);
		star.inactiveIcon = Ui.Go(star);
		star.activeIcon = Ui.Go(star);
		star.unlockEffect = Ui.Make<RectTransform>(star);
		return star;
	}

	[Fact]
	public void J27_StarBarFillsAtItsRateAndLightsStarsAsItPasses()
	{
		UIStarDisplay display = Ui.Make<UIStarDisplay>();
		display.imageBar = Ui.Make<Image>(display);
		display.star_0 = Star(display);
		display.star_1 = Star(display);
		display.star_2 = Star(display);
		Ui.Live(display).Show();
		display.Initialize(100, 200, 400);
		// 210 points: two thirds and a twentieth of the last third.
		display.UpdatePoints(new IGoal[] { new Goal { count = 150 }, new Goal { count = 60 } });

		Ui.Step(30);
		// After 30 steps the bar is at a quarter, still short of the first star's third.
		Assert.Equal(0.25f, display.imageBar.fillAmount, 3);
		Assert.False(display.star_0.activated);
		Ui.Step(30);
		Assert.True(display.star_0.activated);
		Assert.False(display.star_1.activated);
		Ui.Step(60);
		// The bar is still rising toward 210 points, which is 2/3 plus 1/20 of the last third,
		// about 0.683, so the second star is lit and the third is not.
		Assert.Equal(0.677f, display.imageBar.fillAmount, 3);
		Assert.True(display.star_1.activated);
		Assert.False(display.star_2.activated);
		// starPosition follows the next star still to light.
		Assert.Equal(display.star_2.transform.position, display.starPosition);

		// 900 points is past the top threshold of 400, so the bar stops at full rather than past
		// it.
		display.UpdatePoints(new IGoal[] { new Goal { count = 900 } });
		Ui.Step(60);
		Assert.Equal(1f, display.imageBar.fillAmount);
		Assert.True(display.star_2.activated);
	}
}
