using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The cell shapes of a level's blocks, width by height cells of scale units each.
/// </summary>
[Serializable]
public class Grid {
	[SerializeField]
	protected int _width;
	[SerializeField]
	protected int _height;
	[SerializeField]
	protected int _scale = 1;
	[SerializeField]
	protected GridSpaceOrientation[] _gridSpaces;

	public int width { get { return _width; } }
	public int height { get { return _height; } }
	public int scale { get { return _scale; } }

	/// <summary>
	/// The live cell array, so changes made through SetSpaceAtIndex show in it.
	/// </summary>
	public GridSpaceOrientation[] gridSpaces { get { return _gridSpaces; } }

	/// <summary>
	/// Cells outside the grid read as None.
	/// </summary>
	public GridSpaceOrientation this[ GridPoint p ] {
		get {
			int i = GridUtils.PointToIndex( _width, _height, p );

			return i < 0 ? GridSpaceOrientation.None : _gridSpaces[i];
		}
	}

	public Grid( int w, int h ) : this( w, h, 1 ) { }

	public Grid( int w, int h, int s ) {
		_width = w;
		_height = h;
		_scale = s;
		_gridSpaces = new GridSpaceOrientation[w*h];
	}

	public Grid( Grid g ) : this( g._width, g._height, g._scale ) {
		Array.Copy( g._gridSpaces, _gridSpaces, _gridSpaces.Length );
	}

	/// <summary>
	/// Resizes g, keeping the cells both sizes share from the bottom-left.
	/// </summary>
	public Grid( int w, int h, Grid g ) : this( w, h, g._scale ) {
		for( int x=0; x<Mathf.Min( w, g._width ); x++ ) {
			for( int y=0; y<Mathf.Min( h, g._height ); y++ ) {
				_gridSpaces[y*w + x] = g[new GridPoint( x, y )];
			}
		}
	}

	/// <summary>
	/// Reads width, height and scale as ints, then one byte per cell in index order.
	/// </summary>
	public Grid( BinaryReader reader ) : this( reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32() ) {
		for( int i=0; i<_gridSpaces.Length; i++ ) {
			_gridSpaces[i] = (GridSpaceOrientation)reader.ReadByte();
		}
	}

	public void SetSpaceAtIndex( int i, GridSpaceOrientation o ) {
		_gridSpaces[i] = o;
	}
}
