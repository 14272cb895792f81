/*
 * Loads and unloads one Image's sprite from Resources by path, either synchronously or
 * asynchronously. spriteLoaded records the wanted state rather than the sprite actually present:
 * an async load sets it at once, and if UnloadImage clears it before the load finishes, the
 * coroutine unloads the arriving asset instead of showing it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Image))]
public class UISwapImage : MonoBehaviour
{
	public string spritePath;
	protected RectTransform _transform;
	protected Image _image;
	protected ResourceRequest _spriteLoadRequest;
	public bool spriteLoaded { get; protected set; }

	protected void Awake()
	{
		_transform = GetComponent<RectTransform>();
		_image = GetComponent<Image>();
	}

	public void LoadImageInstant()
	{
		_image.sprite = Resources.Load<Sprite>(spritePath);
		spriteLoaded = true;
	}

	public void LoadImage()
	{
		// Ignored while loaded or while a request is pending, so the same sprite is never
		// requested twice at once.
		if(spriteLoaded || _spriteLoadRequest != null) return;

		_spriteLoadRequest = Resources.LoadAsync<Sprite>(spritePath);
		spriteLoaded = true;
		StartCoroutine(WaitForImageLoad());
	}

	public void UnloadImage()
	{
		if((_image.sprite == null && _spriteLoadRequest == null) || !spriteLoaded) return;

		spriteLoaded = false;
		// With a load still pending, only the flag is cleared; WaitForImageLoad then discards the
		// asset.
		if(_spriteLoadRequest != null) return;
		
		Sprite sprite = _image.sprite;
		_image.sprite = null;
		
		Resources.UnloadAsset(sprite);
	}

	public float GetDistance(float xPosition)
	{
		return Mathf.Abs(_transform.position.x - xPosition);
	}

	protected IEnumerator WaitForImageLoad()
	{
		while(!_spriteLoadRequest.isDone)
		{
			yield return null;
		}

		Object asset = _spriteLoadRequest.asset;
		_spriteLoadRequest = null;

		if(!spriteLoaded)
		{
			Resources.UnloadAsset(asset);
			yield break;
		}

		_image.sprite = asset as Sprite;
	}

	protected void OnDrawGizmos()
	{
		Gizmos.DrawSphere(transform.position, 20f);
	}
}
