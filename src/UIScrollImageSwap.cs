/*
 * Streams sprites for the UISwapImage children of a scroll view by their horizontal distance from
 * this object: near images load and far ones unload. Start loads nearby images synchronously so
 * the first frame is filled; after that, LateUpdate unloads and then asynchronously loads each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class UIScrollImageSwap : MonoBehaviour
{
	/// <summary>
	/// If imageUnloadDistance is not larger than this value, images between the two distances
	/// unload and reload every frame.
	/// </summary>
	public float imageLoadDistance;
	public float imageUnloadDistance;

	protected ScrollRect _scrollRect;
	protected UISwapImage[] _swapImages;
	protected RectTransform _transform;

	protected void Awake()
	{
		_transform = GetComponent<RectTransform>();
		_scrollRect = GetComponent<ScrollRect>();
		// Children are collected only once here, so images added later are not managed.
		_swapImages = transform.GetComponentsInChildren<UISwapImage>();
	}

	protected void Start()
	{
		for(int i = 0; i < _swapImages.Length; i++)
		{
			if(_swapImages[i].GetDistance(_transform.position.x) < imageLoadDistance)
			{
				_swapImages[i].LoadImageInstant();
			}
		}
	}

	protected void LateUpdate()
	{
		for(int i = 0; i < _swapImages.Length; i++)
		{
			if(!_swapImages[i].spriteLoaded) continue;

			if(_swapImages[i].GetDistance(_transform.position.x) > imageUnloadDistance)
			{
				_swapImages[i].UnloadImage();
			}
		}

		for(int i = 0; i < _swapImages.Length; i++)
		{
			if(_swapImages[i].spriteLoaded) continue;

			if(_swapImages[i].GetDistance(_transform.position.x) < imageLoadDistance)
			{
				_swapImages[i].LoadImage();
			}
		}
	}
}
