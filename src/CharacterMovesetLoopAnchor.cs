/// <summary>
/// Which end of a moveset's loop stretch holds whole cycles: START plays whole cycles first and
/// the partial one last, END the other way round.
/// </summary>
public enum CharacterMovesetLoopAnchor {
	START,
	END
}
