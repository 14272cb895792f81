/*
 * Plays the unlock effect over a level button. Unlock stores the finish callback, scales the
 * blocker from 1 to 2 while fading it out over 0.2 seconds through DoScale, and starts the
 * explosion animation. DelayedDeactivate then waits for that animation, invokes the callback and
 * destroys this object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UILevelButtonUnlock : MonoBehaviour
{
	public Image blocker;
	public Animator explosion;
	public string animationName;

	public void Unlock(Action onFinish)
	{
		_finishCallback = onFinish;
		GoKitLite.instance.customAction(blocker.transform, 0.2f, DoScale, 0, GoKitLiteEasing.Quadratic.EaseOut);
		explosion.gameObject.SetActive(true);
		explosion.Play(animationName, 0, 0);
		StartCoroutine(DelayedDeactivate());
	}
	
	protected Action _finishCallback;

	protected void DoScale(Transform trans, float t)
	{
		var scale = Mathf.Lerp(1, 2, t);
		trans.localScale = new Vector3(scale, scale, scale);
		blocker.color = new Color(1, 1, 1, 1 - t);
	}

	protected IEnumerator DelayedDeactivate()
	{
		var duration = 0.0f;
		while (true)
		{
			// The animator may still report its previous state for a frame after Play, so the
			// coroutine polls each frame until the named state is current, then reads its length.
			var info = explosion.GetCurrentAnimatorStateInfo(0);
			if (info.IsName(animationName))
			{
				duration = info.length;
				break;
			}
			yield return 0;
		}
		yield return new WaitForSeconds(duration);
		if (_finishCallback != null)
		{
			_finishCallback();
		}
		Destroy(gameObject);
	}
}
