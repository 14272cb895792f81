using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sounds by name from the clips of the loaded SoundCollections, each on an audio source of
/// its own from a pool kept on an object made on first use and kept across scenes.
/// </summary>
public class SFXManager : MonoBehaviour
{
	protected static SFXManager _instance;
	protected static List<SoundCollection> _collections = new List<SoundCollection>();

	protected List<AudioSource> _sources = new List<AudioSource>();
	// Real time at which each source may be reused; held sources wait for their Stop.
	protected List<float> _freeAt = new List<float>();

	/// <summary>
	/// A collection loaded twice stays until unloaded twice; the last loaded wins on a shared name.
	/// </summary>
	public static void Load(SoundCollection collection)
	{
		_collections.Add(collection);
	}

	public static void Unload(SoundCollection collection)
	{
		_collections.Remove(collection);
	}

	/// <summary>
	/// Plays after delay at volume, with the pitch varied at random by up to pitchVariance. A
	/// one-shot frees its source when the clip ends and gives back an inert reference; otherwise the
	/// source is held until the reference's Stop. An unknown name plays nothing.
	/// </summary>
	public static SoundReference PlaySound(string name, bool loop = false, float delay = 0f, float volume = 1f, float pitchVariance = 0f, bool oneShot = true, float pitch = 1f)
	{
		for (var i = _collections.Count - 1; i >= 0; i--)
		{
			var clip = _collections[i].GetClip(name);
			if (clip != null)
			{
				return PlayClip(clip, loop, delay, volume, pitchVariance, oneShot, pitch);
			}
		}
		return new SoundReference(null);
	}

	public static SoundReference PlayClip(AudioClip clip, bool loop, float delay, float volume, float pitchVariance, bool oneShot, float pitch)
	{
		if (clip == null)
		{
			return new SoundReference(null);
		}
		if (_instance == null)
		{
			var go = new GameObject("SFXManager");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<SFXManager>();
		}

		var index = _instance.GetFreeSource();
		var source = _instance._sources[index];
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		source.pitch = pitch + Random.Range(-pitchVariance, pitchVariance);
		source.PlayDelayed(delay);

		if (!oneShot || loop)
		{
			_instance._freeAt[index] = float.MaxValue;
			return new SoundReference(source);
		}
		_instance._freeAt[index] = Time.realtimeSinceStartup + delay + clip.length / Mathf.Abs(source.pitch);
		return new SoundReference(null);
	}

	public static void Release(AudioSource source)
	{
		if (_instance == null)
		{
			return;
		}
		var index = _instance._sources.IndexOf(source);
		if (index >= 0)
		{
			_instance._freeAt[index] = 0f;
		}
	}

	protected int GetFreeSource()
	{
		for (var i = 0; i < _sources.Count; i++)
		{
			if (_freeAt[i] <= Time.realtimeSinceStartup)
			{
				return i;
			}
		}
		_sources.Add(gameObject.AddComponent<AudioSource>());
		_freeAt.Add(0f);
		return _sources.Count - 1;
	}
}
