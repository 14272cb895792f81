/// <summary>
/// What the character does from a path point to the next: a run ends in a climb, slide, fall or
/// stop; STOP is only the last point.
/// </summary>
public enum PlayerPointType {
	RUN,
	CLIMB,
	SLIDE,
	FALL,
	STOP
}
