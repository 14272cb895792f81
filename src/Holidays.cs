using System;

/// <summary>
/// Holiday windows on the device clock.
/// </summary>
public static class Holidays
{
	/// <summary>
	/// From 20 October to 1 November.
	/// </summary>
	public static bool isHalloween
	{
		get
		{
			DateTime d = DateTime.Now;
			return (d.Month == 10 && d.Day >= 20) || (d.Month == 11 && d.Day == 1);
		}
	}
}
