using UnityEngine;

/// <summary>
/// A bank of clips, each played by its own name, that can be loaded into SFXManager.
/// </summary>
public class SoundCollection : ScriptableObject
{
	public AudioClip[] clips;

	public void LoadToManager()
	{
		SFXManager.Load(this);
	}

	public void UnloadFromManager()
	{
		SFXManager.Unload(this);
	}

	/// <summary>
	/// Plays one of this bank's clips, loaded into the manager or not.
	/// </summary>
	public SoundReference PlaySound(string name, bool loop)
	{
		return SFXManager.PlayClip(GetClip(name), loop, 0f, 1f, 0f, true, 1f);
	}

	public AudioClip GetClip(string name)
	{
		for (var i = 0; i < clips.Length; i++)
		{
			if (clips[i].name == name)
			{
				return clips[i];
			}
		}
		return null;
	}
}
