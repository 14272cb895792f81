/*
 * A UIButton with a selected flag that starts at defaultSelected and flips on each click before
 * the base click handling runs.
 */
using UnityEngine;

public class UIToggleButton : UIButton
{
	public bool defaultSelected;
	protected bool _selected;

	public virtual bool selected
	{
		get { return _selected; }
		set { _selected = value; }
	}

	protected override void Awake()
	{
		base.Awake();
		selected = defaultSelected;
	}

	protected override void OnClick()
	{
		selected = !_selected;
		base.OnClick();
	}
}
