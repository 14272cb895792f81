/*
 * Passes a shot count on to the linked streetlight counter.
 */
using UnityEngine;

public class FirePoint : MonoBehaviour {

	public StreetlightCounter counter;

	public void SetShots (int shots)
	{
		counter.SetShot (shots);
	}
}
