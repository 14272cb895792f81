/*
 * Shows the level-lost screen. Show fills the goal slots, plays the lose sound, shows the
 * character and stores both callbacks. Restart and Close each hide the screen and pass their own
 * callback to Hide. OnTweenFinished clears both stored callbacks once the screen has finished
 * hiding.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILevelLose : TweenVisible
{
	public UIZombieGoalCompletion[] goalImages;
	public Image characterImage;

	public TweenVisible characterImageTween;

	public void Show(IGoal[] goals, Sprite character, Action onRestart, Action onClose)
	{
		for (var i = 0; i < goalImages.Length; i++)
		{
			if (i >= goals.Length)
			{
				goalImages[i].gameObject.SetActive(false);
				continue;
			}
			goalImages[i].gameObject.SetActive(true);
			goalImages[i].SetGoal(goals[i], true);
		}
		SFXManager.PlaySound("level_lose");
		characterImage.sprite = character;
		characterImageTween.Show();
		_restartCallback = onRestart;
		_closeCallback = onClose;
		Show();
	}

	public void Restart()
	{
		Hide(_restartCallback);
		characterImageTween.Hide();
	}

	public void Close()
	{
		Hide(_closeCallback);
		characterImageTween.Hide();
	}
	
	protected Action _restartCallback;
	protected Action _closeCallback;

	protected override void OnTweenFinished()
	{
		// After hiding, both fields are cleared. Hide already received the chosen delegate as a
		// value, so clearing the fields does not cancel it.
		if (!_visible)
		{
			_restartCallback = null;
			_closeCallback = null;
		}
		base.OnTweenFinished();
	}
}
