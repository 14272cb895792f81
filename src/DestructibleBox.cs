using UnityEngine;

public class DestructibleBox : MonoBehaviour {

	public bool powerup;

	/// <summary>
	/// Powerup boxes break only when byExplosive is true; other boxes break on any hit.
	/// </summary>
	public void Hit( bool byExplosive ) {
		if( powerup && !byExplosive ) {
			return;
		}
		
		Destroy( gameObject );
	}
}
