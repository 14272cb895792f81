/// <summary>
/// One stop of the character's path through a level, with the moves that lead on from it.
/// </summary>
[System.Serializable]
public class PathPoint
{
	public PathMovePoint[] movePoints;
}
