using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Temporary IL2CPP workaround: holds a reference to every legacy Animation in use, so none is lost
/// while its component is disabled.
/// </summary>
public static class _TEMP_IL2CPPAnimationFix
{
	private static List<Animation> _animations = new List<Animation>();

	public static void AddAnimation(Animation anim)
	{
		_animations.RemoveAll(a => a == null);
		_animations.Add(anim);
	}
}
