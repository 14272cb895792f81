using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides its child elements together, each one stagger seconds after the one before;
/// the callback runs once the last of them has finished.
/// </summary>
public class TweenVisibleContainer : TweenVisibleBase
{
	public float stagger;

	public override bool visible
	{
		get { return _visible; }
		set
		{
			_visible = value;
			foreach (var e in GetElements())
			{
				e.visible = value;
			}
		}
	}

	public override void Show(Action callback = null, float additionalDelay = 0f)
	{
		_visible = true;
		TweenElements(callback, additionalDelay);
	}

	public override void Hide(Action callback = null, float additionalDelay = 0f)
	{
		_visible = false;
		TweenElements(callback, additionalDelay);
	}

	protected void TweenElements(Action callback, float additionalDelay)
	{
		var elements = GetElements();
		var remaining = elements.Count;
		if (remaining == 0)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		Action onElementFinished = () =>
		{
			remaining--;
			if (remaining == 0 && callback != null)
			{
				callback();
			}
		};
		for (var i = 0; i < elements.Count; i++)
		{
			if (_visible)
			{
				elements[i].Show(onElementFinished, additionalDelay + i * stagger);
			}
			else
			{
				elements[i].Hide(onElementFinished, additionalDelay + i * stagger);
			}
		}
	}

	/// <summary>
	/// The elements are the direct children that have one, in child order.
	/// </summary>
	protected List<TweenVisibleBase> GetElements()
	{
		var elements = new List<TweenVisibleBase>();
		foreach (Transform child in transform)
		{
			var e = child.GetComponent<TweenVisibleBase>();
			if (e != null)
			{
				elements.Add(e);
			}
		}
		return elements;
	}
}
