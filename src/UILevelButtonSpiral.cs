/*
 * Starts an endless loop that turns the spiral transform -360 degrees about Z once per second and
 * then restarts.
 */
using UnityEngine;

public class UILevelButtonSpiral : MonoBehaviour
{
	public Transform spiral;

	protected void Start()
	{
		GoKitLite.instance.rotationTo(spiral, 1, new Vector3(0, 0, -360), 0, GoKitLiteEasing.Linear.EaseNone, true).setLoopType(GoKitLite.LoopType.Restart);
	}
}
