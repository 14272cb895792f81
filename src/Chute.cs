/*
 * Randomly either builds a vertical chute below this object or removes the object. Create keeps it
 * with a 1-in-odds chance, adds a box collider, and stacks height/2 two-unit pieces downward, top
 * piece first. target is the point height units below this object.
 */
using UnityEngine;

public class Chute : MonoBehaviour {

	public int height;
	public int odds;
	public Transform chutePiece;
	public Transform chuteTopPiece;

	protected Transform _transform;
	public Vector3 target {
		get{ return _transform.position + new Vector3( 0f, -height, 0f ); }
	}
	
	public void Create() {
		// With odds 4, Range(0,4) gives 0 to 3, so one chute in four survives. With odds 1 the
		// chute is always kept.
		if( Random.Range( 0, odds ) != 0 ) {
			Destroy( gameObject );

			return;
		}

		CreateCollider();

		int length = height/2;

		for( int i=0; i<length; i++ ) {
			Transform s;

			if( i > 0 ) {
				s = Instantiate( chutePiece );
			}
			else {
				s = Instantiate( chuteTopPiece );
			}

			s.parent = _transform;

			// Piece i sits at y = -2(i+1). For height 6 that gives three pieces at -2, -4 and -6,
			// and height 7 also gives three.
			s.localPosition = new Vector3( 0f, -(i + 1) * 2, -7f );
		}

	}

	public void CreateCollider() {
		// target reads _transform, so it is valid only after this has run.
		_transform = transform;

		BoxCollider b = gameObject.AddComponent<BoxCollider>();
		b.center = new Vector3( 0f, -0.5f, 0.5f );
		b.size = new Vector3( 1f, 1f, 2f );
	}
}
