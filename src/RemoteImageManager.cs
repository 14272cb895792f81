using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads remote pictures (profile pictures) once each and hands them out as sprites.
/// </summary>
public class RemoteImageManager
{
	protected Dictionary<string, Sprite> _images = new Dictionary<string, Sprite>();
	protected Dictionary<string, Action<Sprite>> _loading = new Dictionary<string, Action<Sprite>>();

	/// <summary>
	/// The callback gets the sprite once loaded; it is not called when the download fails.
	/// </summary>
	public void Load(string url, Action<Sprite> onLoaded)
	{
		Sprite image;
		if (_images.TryGetValue(url, out image))
		{
			onLoaded(image);
			return;
		}

		if (_loading.ContainsKey(url))
		{
			_loading[url] += onLoaded;
			return;
		}

		_loading[url] = onLoaded;
		CoroutineHelper.ExecuteCoroutine(Download(url));
	}

	protected IEnumerator Download(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		Action<Sprite> onLoaded = _loading[url];
		_loading.Remove(url);

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("Couldn't load image " + url + ": " + www.error);
			yield break;
		}

		Texture2D texture = www.texture;
		Sprite image = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		_images[url] = image;
		onLoaded(image);
	}
}
