/*
 * Checks that UIScrollImageSwap loads sprites for images within the load distance and unloads them
 * past the larger unload distance. Images between the two keep their state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J34_ScrollImageSwapTests : GameTest
{
	[Fact]
	public void J34_ImagesNearTheViewLoadAndFarOnesUnload()
	{
		UIScrollImageSwap scroll = Ui.Make<UIScrollImageSwap>();
		scroll.imageLoadDistance = 600;
		scroll.imageUnloadDistance = 1000;
		UISwapImage[] images = new UISwapImage[3];
		for (int i = 0; i < 3; i++)
		{
			images[i] = Ui.Make<UISwapImage>(scroll);
			images[i].spritePath = "Art/Sprite";
			// The images sit at x 0, 700 and 1400.
			images[i].transform.localPosition = new Vector3(i * 700, 0, 0);
		}
		Ui.Live(scroll);
		Ui.Step(1);
		Assert.NotNull(images[0].GetComponent<Image>().sprite);
		// 700 is past the load distance of 600, so the second image starts empty.
		Assert.Null(images[1].GetComponent<Image>().sprite);

		// Scrolling by 1400 brings the last image into range and leaves the first out of it.
		foreach (UISwapImage image in images)
			image.transform.localPosition -= new Vector3(1400, 0, 0);
		Ui.Step(2);
		Assert.False(images[0].spriteLoaded);
		Assert.Null(images[0].GetComponent<Image>().sprite);
		// After the shift the images are at -1400, -700 and 0. The first is past 1000 and unloads.
		// The second, at 700, falls between the two distances and stays unloaded. The third loads.
		Assert.False(images[1].spriteLoaded);
		Assert.True(images[2].spriteLoaded);
		Assert.NotNull(images[2].GetComponent<Image>().sprite);
	}
}
