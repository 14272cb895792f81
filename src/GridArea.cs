/// <summary>
/// A rectangle of cells starting at its bottom-left cell.
/// </summary>
public struct GridArea {
	public GridPoint start;
	public int width;
	public int height;

	public GridArea( GridPoint start, int width, int height ) {
		this.start = start;
		this.width = width;
		this.height = height;
	}
}
