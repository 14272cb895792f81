/*
 * Star progress bar for a level. The summed goal counts are mapped onto a bar that three point
 * thresholds split into thirds, and each star lights when the smoothed fill passes its third.
 * Initialize sets the thresholds and UpdatePoints sets the points; LateUpdate recomputes the bar's
 * target every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarDisplay : TweenVisible
{
	public Image imageBar;

	public UIStar star_0;
	public UIStar star_1;
	public UIStar star_2;

	protected UIProgressBar _progressBar;

	protected int _starPoints_0;
	protected int _starPoints_1;
	protected int _starPoints_2;

	protected int _points;

	public Vector3 starPosition
	{
		get
		{
			// Position of the next star to earn: star_0 when none is lit, star_1 after star_0, and
			// star_2 after that.
			if(star_2.activated || star_1.activated) return star_2.transform.position;
			else if(star_0.activated) return star_1.transform.position;
			else return star_0.transform.position;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		_progressBar = new UIProgressBar(imageBar, 0.25f);
	}

	private void LateUpdate()
	{
		if(_points < _starPoints_0)
		{
			// With thresholds 100, 200 and 400, 50 points gives 0.165, 150 gives 0.495, 300 gives
			// 0.83 and 400 gives 1.0.
			_progressBar.currentValue = (float)_points / (float)_starPoints_0 * 0.33f;
		}
		else if(_points < _starPoints_1)
		{
			_progressBar.currentValue = 0.33f + (float)(_points - _starPoints_0) / (float)(_starPoints_1 - _starPoints_0) * 0.33f;
		}
		else
		{
			_progressBar.currentValue = 0.66f + (float)(_points - _starPoints_1) / (float)(_starPoints_2 - _starPoints_1) * 0.34f;
		}

		_progressBar.Update();

		// Stars follow the displayed fill, not the target, so each lights when the animated bar
		// reaches it.
		if(_progressBar.fillValue >= 0.33f && !star_0.activated)
		{
			star_0.activated = true;
		}

		if(_progressBar.fillValue >= 0.66f && !star_1.activated)
		{
			star_1.activated = true;
		}

		if(_progressBar.full && !star_2.activated)
		{
			star_2.activated = true;
		}
	}

	public void Initialize(int sP0, int sP1, int sP2)
	{
		_starPoints_0 = sP0;
		_starPoints_1 = sP1;
		_starPoints_2 = sP2;
	}

	public void UpdatePoints(IGoal[] goals)
	{
		_points = 0;
		for(int i = 0; i < goals.Length; i++)
		{
			_points += goals[i].count;
		}
	}
}
