using UnityEngine;

/// <summary>
/// Grid geometry: cells are scale units wide, the grid is centred on the origin with y up, and
/// positions are cell centres. Indices run row by row from the bottom-left cell.
/// </summary>
public static class GridUtils {
	public static Vector3 PositionAtPoint( int width, int height, GridPoint p, float scale ) {
		return new Vector3( ( p.x + 0.5f - width*0.5f )*scale, ( p.y + 0.5f - height*0.5f )*scale, 0f );
	}

	public static Vector3 PositionAtIndex( int width, int height, int index, float scale ) {
		return PositionAtPoint( width, height, IndexToPoint( width, height, index ), scale );
	}

	public static GridPoint IndexToPoint( int width, int height, int index ) {
		return new GridPoint( index%width, index/width );
	}

	/// <summary>
	/// A point outside the grid gives -1.
	/// </summary>
	public static int PointToIndex( int width, int height, GridPoint p ) {
		if( p.x < 0 || p.y < 0 || p.x >= width || p.y >= height ) {
			return -1;
		}

		return p.y*width + p.x;
	}

	/// <summary>
	/// The cell holding pos; with clamp the cell is kept on the grid, without it may lie outside.
	/// </summary>
	public static GridPoint PointAtPosition( int width, int height, Vector3 pos, bool clamp, float scale = 1f ) {
		int x = Mathf.FloorToInt( pos.x/scale + width*0.5f );
		int y = Mathf.FloorToInt( pos.y/scale + height*0.5f );

		if( clamp ) {
			x = Mathf.Clamp( x, 0, width - 1 );
			y = Mathf.Clamp( y, 0, height - 1 );
		}

		return new GridPoint( x, y );
	}

	public static int IndexAtPosition( int width, int height, Vector3 pos, bool clamp, float scale ) {
		return PointToIndex( width, height, PointAtPosition( width, height, pos, clamp, scale ) );
	}
}
