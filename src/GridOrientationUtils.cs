/// <summary>
/// Tells the kinds of cell shape apart.
/// </summary>
public static class GridOrientationUtils {
	/// <summary>
	/// True for every sloped cell, whichever corner is cut away.
	/// </summary>
	public static bool CheckAngled( GridSpaceOrientation o ) {
		return o != GridSpaceOrientation.None && o != GridSpaceOrientation.Filled;
	}

	/// <summary>
	/// True only for a full square block.
	/// </summary>
	public static bool CheckFilled( GridSpaceOrientation o ) {
		return o == GridSpaceOrientation.Filled;
	}
}
