/*
 * The MonoBehaviour counterpart of DestructibleBlockGrid. In Awake it spawns one child block per
 * filled space of the assigned grid, positioned locally. DestroyBlock applies the same square
 * break to that grid, then refreshes the blocks with the destroyed collection. It records no turns
 * and has no rewind.
 */
using UnityEngine;

public class DestructibleBlocks : MonoBehaviour {

	public Grid grid;

	public BlockCollection collection;
	public BlockCollection destroyedCollection;

	public DestructibleBlock blockPrefab;

	protected DestructibleBlock[] _blocks;

	void Awake() {
		GridSpaceOrientation[] g = grid.gridSpaces;

		// Indexed like grid.gridSpaces. Empty spaces stay null.
		_blocks = new DestructibleBlock[g.Length];

		Transform t = transform;

		for( int i=0; i<_blocks.Length; i++ ) {
			if( g[i] == GridSpaceOrientation.None ) {
				continue;
			}
			
			_blocks[i] = Instantiate( blockPrefab );
			Transform b = _blocks[i].transform;
			
			// Parented so that positions are relative to this object.
			b.parent = t;
			
			b.localPosition = GridUtils.PositionAtIndex( grid.width, grid.height, i, 1f );

			_blocks[i].Create( this, GridUtils.IndexToPoint( grid.width, grid.height, i ) );

			_blocks[i].SetOrientation( g[i], collection );
		}
	}

	public void DestroyBlock( GridPoint p, Vector3 lp, int amount ) {
		int left;
		int bottom;

		// Same square as in DestructibleBlockGrid. An odd amount centers on p, and an even amount
		// leans toward the side of the block that was hit.
		if( amount%2 == 0 ) {
			left = ( lp.x < 0f ) ? p.x : p.x + 1;
			bottom = ( lp.y < 0f ) ? p.y : p.y + 1;

			left -= amount>>1;
			bottom -= amount>>1;
		}
		else {
			left = p.x - ( amount>>1 );
			bottom = p.y - ( amount>>1 );
		}

		int right = left + amount;
		int top = bottom + amount;

		for( int x=left; x<right; x++ ) {
			for( int y=bottom; y<top; y++ ) {
				int i = GridUtils.PointToIndex( grid.width, grid.height, new GridPoint( x, y ) );

				if( i < 0 ) {
					continue;
				}

				if( grid.gridSpaces[i] == GridSpaceOrientation.None ) {
					continue;
				}

				GridSpaceOrientation o;

				// Spaces that are already angled are removed outright, corner spaces of the square
				// become angled, and all other spaces are cleared.
				if( GridOrientationUtils.CheckAngled( grid.gridSpaces[i] ) ) {
					o = GridSpaceOrientation.None;
				} 
				else if( x == left && y == bottom ) {
					o = GridSpaceOrientation.Upper_Right_Angled;
				}
				else if( x == right - 1 && y == bottom ) {
					o = GridSpaceOrientation.Upper_Left_Angled;
				}
				else if( x == left && y == top - 1 ) {
					o = GridSpaceOrientation.Bottom_Right_Angled;
				}
				else if( x == right - 1 && y == top - 1 ) {
					o = GridSpaceOrientation.Bottom_Left_Angled;
				}
				else {
					o = GridSpaceOrientation.None;
				}

				grid.SetSpaceAtIndex( i, o );
			}
		}

		RefreshBlocks();
	}

	protected void RefreshBlocks() {
		GridSpaceOrientation[] g = grid.gridSpaces;

		for( int i=0; i<g.Length; i++ ) {
			if( _blocks[i] == null ) {
				continue;
			}
			
			// Only blocks whose space changed are affected, since SetOrientation ignores an
			// unchanged orientation.
			_blocks[i].SetOrientation( g[i], destroyedCollection );
		}
	}
}
