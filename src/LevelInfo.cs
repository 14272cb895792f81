using UnityEngine;

/// <summary>
/// One level of the directory: its id, its look in the menus, and the player's best score on it.
/// </summary>
public class LevelInfo : ScriptableObject
{
	[SerializeField] protected int _levelId = -1;
	[SerializeField] protected Sprite _weaponSprite;
	[SerializeField] protected Texture _backgroundTexture;
	[SerializeField] protected Texture _parallaxTexture;

	/// <summary>
	/// Below 0 means the level has no id and keeps no score.
	/// </summary>
	public int levelId { get { return _levelId; } }
	public Sprite weaponSprite { get { return _weaponSprite; } }
	public Texture backgroundTexture { get { return _backgroundTexture; } }
	public Texture parallaxTexture { get { return _parallaxTexture; } }

	/// <summary>
	/// Place in LevelsDirectory.levels, or -1 for single and gate levels.
	/// </summary>
	public int index { get; protected set; }

	/// <summary>
	/// Best score as a fraction of the points for the third star.
	/// </summary>
	public float score { get; set; }

	/// <summary>
	/// 0 to 3: one for each star threshold of the default star settings the best score reached.
	/// </summary>
	public int stars
	{
		get
		{
			StarSettings s = LevelItemSettings.settings.defaultStarSettings;
			float points = score * s.starPoints2;
			return (points >= s.starPoints0 ? 1 : 0) + (points >= s.starPoints1 ? 1 : 0) + (points >= s.starPoints2 ? 1 : 0);
		}
	}

	public void OnDirectoryLoaded(int i, LevelsDirectory directory)
	{
		index = i;
	}
}
