using UnityEngine;

/// <summary>
/// A level goal as the HUD and the info screens show it: its points so far and its image.
/// </summary>
public interface IGoal
{
	int count { get; }
	Sprite largeSprite { get; }
}
