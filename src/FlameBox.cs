/*
 * Box flame: scales the flame to the given size, then runs the shared flame setup.
 */
using UnityEngine;

public class FlameBox : Flame
{
	public void Create (Transform parent, Vector3 localPos, Vector3 size, float duration, bool matchRotation)
	{
		_transform.localScale = size;
		Create (parent, localPos, duration, matchRotation);
	}
}
