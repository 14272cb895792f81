using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills an image toward currentValue (0..1) at rate per second, one step each Update.
/// </summary>
public class UIProgressBar
{
	protected Image _bar;
	protected float _rate;

	public float currentValue { get; set; }
	public float fillValue { get; protected set; }

	public bool full
	{
		get { return fillValue >= 1f; }
	}

	public UIProgressBar(Image bar, float rate)
	{
		_bar = bar;
		_rate = rate;
		_bar.fillAmount = 0f;
	}

	public void Update()
	{
		fillValue = Mathf.MoveTowards(fillValue, Mathf.Clamp01(currentValue), _rate * Time.deltaTime);
		_bar.fillAmount = fillValue;
	}
}
