using UnityEngine;

/// <summary>
/// The player character; its sounds are played by the moves it makes.
/// </summary>
public class Character : MonoBehaviour {
	public SoundCollection playerSounds;
}
