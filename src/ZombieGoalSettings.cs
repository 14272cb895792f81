using UnityEngine;

/// <summary>
/// What a zombie goal asks for: the zombie prefab and how the goal is shown.
/// </summary>
public class ZombieGoalSettings : ScriptableObject
{
	public Zombie zombie;

	public string displayName;
	public Sprite largeSprite;
}
