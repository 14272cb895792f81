/// <summary>
/// A cell of a grid, counted from the bottom-left; also used as a width and height pair.
/// </summary>
public struct GridPoint {
	public int x;
	public int y;

	public GridPoint( int x, int y ) {
		this.x = x;
		this.y = y;
	}
}
