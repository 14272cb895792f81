/*
 * Sets one image to onSprite or offSprite from a boolean.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpriteSwap : MonoBehaviour
{
	public Image toggleImage;
	public Sprite onSprite;
	public Sprite offSprite;

	public void SwapSprite(bool on)
	{
		toggleImage.sprite = on ? onSprite : offSprite;
	}
}
