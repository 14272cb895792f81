/// <summary>
/// What stands at a point of the level map; saved in the map layout, so new values go at the end.
/// </summary>
public enum LevelPathSegmentPointType
{
	LEVEL,
	GATE
}
