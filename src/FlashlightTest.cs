/*
 * Holds a distance and a cone angle set in the inspector; it defines no behaviour.
 */
using UnityEngine;

public class FlashlightTest : MonoBehaviour {

	public float distance;
	public float coneAngle;
}
