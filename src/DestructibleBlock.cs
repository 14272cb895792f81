/*
 * A single breakable block tile whose mesh and colliders follow a GridSpaceOrientation. Either
 * DestructibleBlocks or DestructibleBlockGrid sets it up through Create. Hit forwards damage to
 * whichever owner was given, and that owner later calls SetOrientation with the result. Breaking
 * to None, or from a shape to an angled one, detaches physics debris pieces that shrink and hide
 * over two seconds. StartTurn records the current orientation and collection. Rewind restores them
 * and puts the debris back at its recorded positions.
 */
using UnityEngine;
using System.Collections;

public class DestructibleBlock : MonoBehaviour {
	public GameObject blockCollider;
	public Transform angledCollider;
	public MeshFilter meshFilter;
	public Transform[] brokenBlockPieces;
	public Transform[] brokenAngledPieces;
	public Transform[] angledChangePieces;

	public GridSpaceOrientation orientation{ get; protected set; }

	protected Transform _transform;
	/// <summary>
	/// Setup for a block owned by DestructibleBlocks. It also applies the owner's material at once.
	/// </summary>
	public void Create( DestructibleBlocks b, GridPoint p ) {
		_parent = b;
		
		_point = p;

		_collection = _parent.collection;
		
		GetComponent<Renderer>().sharedMaterial = b.collection.material;
	}

	public void Create( DestructibleBlockGrid g, GridPoint p ) {
		_grid = g;
		
		_point = p;
		
		_transform = transform;

		// Records the world position of each debris piece at setup, so Rewind can put pieces back
		// where they started.
		_brokenBlockPiecesDefaultPositions = new Vector3[brokenBlockPieces.Length];

		for( int i=0; i<brokenBlockPieces.Length; i++ ) {
			_brokenBlockPiecesDefaultPositions[i] = brokenBlockPieces[i].position;
		}

		_brokenAngledPiecesDefaultPositions = new Vector3[brokenAngledPieces.Length];
		
		for( int i=0; i<brokenAngledPieces.Length; i++ ) {
			_brokenAngledPiecesDefaultPositions[i] = brokenAngledPieces[i].position;
		}

		_angledChangePiecesDefaultPositions = new Vector3[angledChangePieces.Length];
		
		for( int i=0; i<angledChangePieces.Length; i++ ) {
			_angledChangePiecesDefaultPositions[i] = angledChangePieces[i].position;
		}
	}

	public void SetOrientation( GridSpaceOrientation o, BlockCollection b ) {
		// A repeated call with the same orientation does nothing, even if b differs.
		if( orientation == o ) {
			return;
		}
		
		if( o == GridSpaceOrientation.None ) {
			meshFilter.sharedMesh = null;

			blockCollider.SetActive( false );
			angledCollider.gameObject.SetActive( false );

			Transform[] pieces;

			// Debris is chosen by the shape being destroyed, which is the current orientation, not
			// o.
			if( GridOrientationUtils.CheckAngled( orientation ) ) {
				pieces = brokenAngledPieces;
			}
			else {
				pieces = brokenBlockPieces;
			}

			for( int i=0; i<pieces.Length; i++ ) {
				// Unparented so pieces fall freely instead of moving with the block.
				pieces[i].parent = null;
				
				pieces[i].gameObject.SetActive( true );
				
				pieces[i].GetComponent<Rigidbody>().AddForce( Random.onUnitSphere * 3f, ForceMode.Impulse );
			}
			
			StartCoroutine( RecyclePieces( pieces ) );
		}
		else {
			if( _collection != b ) {
				GetComponent<Renderer>().sharedMaterial = b.material;

				_collection = b;
			}
			
			// Uses the first mesh from the collection for this orientation.
			meshFilter.sharedMesh = _collection[o].blocks[0];
			
			if( GridOrientationUtils.CheckAngled( o ) ) {
				blockCollider.SetActive( false );
				angledCollider.gameObject.SetActive( true );
				
				// A single angled collider turned about z. Upper-left is the unrotated shape, and
				// the other corners turn by -90, -180 or -270 degrees.
				switch( o ) {
				case GridSpaceOrientation.Upper_Left_Angled:
				case GridSpaceOrientation.Upper_Left_Angled_Vertical:
				case GridSpaceOrientation.Upper_Left_Angled_Horizontal:
					angledCollider.localRotation = Quaternion.identity;
					break;
				case GridSpaceOrientation.Upper_Right_Angled:
				case GridSpaceOrientation.Upper_Right_Angled_Vertical:
				case GridSpaceOrientation.Upper_Right_Angled_Horizontal:
					angledCollider.localRotation = Quaternion.AngleAxis( -90f, Vector3.forward );
					break;
				case GridSpaceOrientation.Bottom_Left_Angled:
				case GridSpaceOrientation.Bottom_Left_Angled_Vertical:
				case GridSpaceOrientation.Bottom_Left_Angled_Horizontal:
					angledCollider.localRotation = Quaternion.AngleAxis( -270f, Vector3.forward );
					break;
				case GridSpaceOrientation.Bottom_Right_Angled:
				case GridSpaceOrientation.Bottom_Right_Angled_Vertical:
				case GridSpaceOrientation.Bottom_Right_Angled_Horizontal:
					angledCollider.localRotation = Quaternion.AngleAxis( -180f, Vector3.forward );
					break;
				}

				// Debris drops only when an existing block becomes angled. A block turning angled
				// from None spawns none.
				if( orientation != GridSpaceOrientation.None ) {
					for( int i=0; i<angledChangePieces.Length; i++ ) {
						angledChangePieces[i].parent = null;
						
						angledChangePieces[i].gameObject.SetActive( true );
						
						angledChangePieces[i].GetComponent<Rigidbody>().AddForce( Random.onUnitSphere * 3f, ForceMode.Impulse );
					}

					StartCoroutine( RecyclePieces( angledChangePieces ) );
				}
			}
			else {
				blockCollider.SetActive( true );
				angledCollider.gameObject.SetActive( false );
			}
		}

		orientation = o;
	}
	
	protected DestructibleBlocks _parent;

	protected DestructibleBlockGrid _grid;

	protected GridPoint _point;

	protected BlockCollection _collection;

	protected Vector3[] _brokenBlockPiecesDefaultPositions;
	protected Vector3[] _brokenAngledPiecesDefaultPositions;
	protected Vector3[] _angledChangePiecesDefaultPositions;

	public void StartTurn() {
		_previousOrientation = orientation;

		_previousBlockCollection = _collection;
	}

	protected GridSpaceOrientation _previousOrientation;

	protected BlockCollection _previousBlockCollection;

	public void Rewind() {
		// Nothing to undo when the orientation did not change this turn.
		if( _previousOrientation == orientation ) {
			return;
		}

		// Stops any shrinking coroutines so they do not hide or rescale the pieces after the
		// reset.
		StopAllCoroutines();

		RewindPieces( brokenBlockPieces, _brokenBlockPiecesDefaultPositions );

		RewindPieces( brokenAngledPieces, _brokenAngledPiecesDefaultPositions );

		RewindPieces( angledChangePieces, _angledChangePiecesDefaultPositions );

		// Going back to a whole or angled shape spawns no debris, because debris is only dropped
		// when breaking.
		SetOrientation( _previousOrientation, _previousBlockCollection );
	}

	protected void RewindPieces( Transform[] pieces, Vector3[] positions ) {
		for( int i=0; i<pieces.Length; i++ ) {
			// Position is set before reparenting, so it matches the recorded world position, and
			// the parenting that follows keeps that position.
			pieces[i].position = positions[i];
			pieces[i].parent = _transform;

			pieces[i].localRotation = Quaternion.identity;

			pieces[i].localScale = Vector3.one;

			pieces[i].gameObject.SetActive( false );
		}
	}

	protected IEnumerator RecyclePieces( Transform[] pieces ) {
		// Scale falls linearly from 1 to 0 over two seconds, so after 0.5 s it is 0.75.
		float t = Time.time + 2f;

		while( Time.time < t ) {
			float s = ( t - Time.time )/2f;

			for( int i=0; i<pieces.Length; i++ ) {
				pieces[i].localScale = new Vector3( s, s, s );
			}

			yield return 0;
		}

		for( int i=0; i<pieces.Length; i++ ) {
			pieces[i].gameObject.SetActive( false );
		}
	}

	public void Hit( Vector3 position, int amount ) {
		// Local hit point. Its sign on x and y tells the owner which neighbour an even-sized break
		// extends toward.
		Vector3 lp = transform.InverseTransformPoint( position );

		SFXManager.PlaySound( "concrete_crumble" );

		if( _parent != null ) {
			_parent.DestroyBlock( _point, lp, amount );
		}

		if( _grid != null ) {
			_grid.DestroyBlock( _point, lp, amount );
		}
	}
}
