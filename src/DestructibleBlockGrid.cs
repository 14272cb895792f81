/*
 * A serializable Grid that also owns one DestructibleBlock per filled space. Initialize spawns and
 * shapes the blocks. DestroyBlock rewrites a square of grid spaces, then pushes each space's
 * orientation to its block using the destroyed collection. StartTurn and Rewind delegate to each
 * block, and Rewind copies the restored orientations back into the grid.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class DestructibleBlockGrid : Grid {
	public DestructibleBlockGrid( int w, int h ) : base( w,h ) { }
	public DestructibleBlockGrid( int w, int h, int s ) : base( w,h,s ) { }
	public DestructibleBlockGrid( Grid g ) : base( g ) { }
	public DestructibleBlockGrid( int w, int h, Grid g ) : base( w,h,g ) { }
	public DestructibleBlockGrid( BinaryReader reader ) : base( reader ) { } 

	protected BlockCollection _destroyedCollection;
	protected DestructibleBlock[] _blocks;
	public void Initialize( DestructibleBlock blockPrefab, BlockCollection collection, BlockCollection destroyedCollection ) {
		_destroyedCollection = destroyedCollection;

		// One slot per grid space. Empty spaces stay null and are skipped by every loop.
		_blocks = new DestructibleBlock[_gridSpaces.Length];

		for( int i=0; i<_blocks.Length; i++ ) {
			if( _gridSpaces[i] == GridSpaceOrientation.None ) {
				continue;
			}
			
			_blocks[i] = MonoBehaviour.Instantiate( blockPrefab );
			Transform t = _blocks[i].transform;

			t.position = GridUtils.PositionAtIndex( _width, _height, i, 1f );

			_blocks[i].Create( this, GridUtils.IndexToPoint( _width, _height, i ) );
			
			_blocks[i].SetOrientation( _gridSpaces[i], collection );
		}
	}
	/// <summary>
	/// Breaks an amount-by-amount square around p. Solid spaces inside become None, except the four
	/// corners, which are cut to angled shapes facing inward. Spaces that are already angled are
	/// removed.
	/// </summary>
	public void DestroyBlock( GridPoint p, Vector3 lp, int amount ) {
		int left;
		int bottom;

		// Odd sizes center on p, so amount 3 at (5,5) covers x and y from 4 to 6. Even sizes
		// center on a grid corner chosen by the hit side: amount 2 at p.x 5 with lp.x ≥ 0 gives
		// left 6 - 1 = 5, covering x 5 to 6.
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
				int i = GridUtils.PointToIndex( _width, _height, new GridPoint( x, y ) );
				
				// Points outside the grid give a negative index and are skipped.
				if( i < 0 ) {
					continue;
				}

				if( _gridSpaces[i] == GridSpaceOrientation.None ) {
					continue;
				}

				GridSpaceOrientation o;

				if( GridOrientationUtils.CheckAngled( _gridSpaces[i] ) ) {
					o = GridSpaceOrientation.None;
				} 
				else if( x == left && y == bottom ) {
					// The bottom-left corner of the square becomes an upper-right angled shape,
					// and the other corners mirror it.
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
				
				SetSpaceAtIndex( i, o );
			}
		}

		RefreshBlocks();
	}

	public void StartTurn() {
		for( int i=0; i<_blocks.Length; i++ ) {
			if( _blocks[i] == null ) {
				continue;
			}

			_blocks[i].StartTurn();
		}
	}
	
	public void Rewind() {
		for( int i=0; i<_blocks.Length; i++ ) {
			if( _blocks[i] == null ) {
				continue;
			}
			
			_blocks[i].Rewind();

			// Keeps the grid data in line with the blocks after their undo.
			_gridSpaces[i] = _blocks[i].orientation;
		}
	}

	protected void RefreshBlocks() {
		for( int i=0; i<_gridSpaces.Length; i++ ) {
			if( _blocks[i] == null ) {
				continue;
			}
			
			// Blocks whose orientation is unchanged return early in SetOrientation and keep their
			// material.
			_blocks[i].SetOrientation( _gridSpaces[i], _destroyedCollection );
		}
	}
}
