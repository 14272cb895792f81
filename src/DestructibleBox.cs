using UnityEngine;

public class DestructibleBox : MonoBehaviour {

	public bool powerup;

	/// <summary>
	/// Powerup boxes break only when p is true; other boxes break on any hit.
	/// </summary>
	public void Hit( bool p ) {
		if( powerup && !p ) {
			return;
		}
		
		Destroy( gameObject );
	}
}
