using UnityEngine;

/// <summary>
/// The streetlight at the firing point, one lamp lit for each shot left.
/// </summary>
public class StreetlightCounter : MonoBehaviour {

	public GameObject[] lamps;

	public void SetShot (int shots)
	{
		for (int i = 0; i < lamps.Length; i++) {
			lamps [i].SetActive (i < shots);
		}
	}
}
