/// <summary>
/// How many fields UIDateTime writes before the seconds; saved in scenes, so the order stays.
/// </summary>
public enum UIDateTimePrecision
{
	SECONDS,
	MINUTES,
	HOURS,
	DAYS
}
