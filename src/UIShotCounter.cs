/*
 * Shows the remaining shots as a row of bullet icons spaced along x, with the next shot enlarged
 * to 1.4 scale. UseShot shrinks the last remaining bullet to zero, then hides it and enlarges the
 * new last one; SetShots resets the existing icons for a new count without rebuilding them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIShotCounter : MonoBehaviour
{
	public Transform bulletPrefab;
	public float spacing;

	protected List<Transform> _bullets;
	protected int _shotCount;

	public void Initialize(int shots)
	{
		_bullets = new List<Transform>(shots);

		Transform thisTransform = transform;

		for(int i = 0; i < shots; i++)
		{
			Transform bullet = Instantiate(bulletPrefab);
			bullet.SetParent(thisTransform, false);
			bullet.localPosition = new Vector3(i * spacing, 0f, 0f);
			bullet.localScale = Vector3.one;
			_bullets.Add(bullet);
		}

		_shotCount = shots;

		// The bullet at index shots - 1 is fired next, so it starts enlarged; Initialize needs at
		// least one shot.
		_bullets[_shotCount - 1].localScale = new Vector3(1.4f, 1.4f, 1.4f);
	}

	public void UseShot()
	{
		_shotCount--;

		GoKitLite.instance.scaleTo(_bullets[_shotCount], 0.2f, Vector3.zero, 0f, GoKitLiteEasing.Back.EaseIn)
			.setCompletionHandler(OnAnimateShot);
	}

	public void SetShots(int shots)
	{
		_shotCount = shots;

		for(int i = 0; i < _bullets.Count; i++)
		{
			_bullets[i].gameObject.SetActive(i < _shotCount);
			_bullets[i].localScale = Vector3.one;
		}

		_bullets[_shotCount - 1].localScale = new Vector3(1.4f, 1.4f, 1.4f);
	}

	protected void OnAnimateShot()
	{
		// _shotCount was already decremented, so it indexes the bullet just fired; for example,
		// with 3 shots and one used, index 2 is hidden and index 1 grows.
		_bullets[_shotCount].gameObject.SetActive(false);

		if(_shotCount <= 0) return;

		GoKitLite.instance.scaleTo(_bullets[_shotCount - 1], 0.2f, new Vector3(1.4f, 1.4f, 1.4f), 0f, GoKitLiteEasing.Back.EaseOut);
	}
}
